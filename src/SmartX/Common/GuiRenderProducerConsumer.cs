/*
 * Coalesces UI redraws. Callers register an Action, get back a slot index, and then call
 * DoOrOverrideWork as often as they like. At most one render per slot waits on the main form's UI
 * thread at a time. Slot state lives in three parallel lists indexed by that number.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace SmartX.Common
{
	internal class GuiRenderProducerConsumer
	{
		private readonly List<Action> commandsMap;
		private readonly List<Action> activeCommands;
		private readonly List<bool> suspendMap;
		private readonly Action<int> renderDelegate;
		private System.Threading.SynchronizationContext _synchronizationContext;

		public GuiRenderProducerConsumer()
		{
			commandsMap = new List<Action>(50);
			suspendMap = new List<bool>(50);
			activeCommands = new List<Action>(50);
			renderDelegate = RenderCommand;
			_synchronizationContext = new WindowsFormsSynchronizationContext();
		}

		public int RegisterRenderCommand(Action command)
		{
			// Reuses the first slot freed by UnregisterRenderCommand, so with slots 0..2 and slot
			// 1 freed, the next registration gets 1.
			for (var i = 0; i < commandsMap.Count; i++)
			{
				if (commandsMap[i] == null)
				{
					commandsMap[i] = command;
					activeCommands[i] = null;
					suspendMap[i] = false;
					return i;
				}
			}

			commandsMap.Add(command);
			activeCommands.Add(null);
			suspendMap.Add(false);
			return commandsMap.Count - 1;
		}

		public void UnregisterRenderCommand(int commandIndex)
		{
			commandsMap[commandIndex] = null;
			activeCommands[commandIndex] = null;
			suspendMap[commandIndex] = false;
		}

		/// <summary>
		/// Records the command as pending and posts one render to the UI thread unless one is
		/// already pending. A failed post leaves nothing pending.
		/// </summary>
		public void DoOrOverrideWork(int commandIndex)
		{
			// When work is already pending, only the stored command is refreshed and nothing more
			// is posted. Three calls before the UI thread runs give one BeginInvoke and one
			// execution.
			var work = activeCommands[commandIndex];
			activeCommands[commandIndex] = commandsMap[commandIndex];
			if (work != null)
				return;
			try
			{
				Program.MainForm.BeginInvoke(renderDelegate, commandIndex);
			}
			catch
			{
				activeCommands[commandIndex] = null;
			}
		}

		private void RenderCommand(int commandIndex)
		{
			// A set suspend flag postpones this render by reposting it once, so it runs on a later
			// pass of the message loop.
			if (suspendMap[commandIndex])
			{
				suspendMap[commandIndex] = false;
				Program.MainForm.BeginInvoke(renderDelegate, commandIndex);
				return;
			}

			// The slot is cleared before running, so a DoOrOverrideWork made during the command
			// posts a fresh render.
			var work = activeCommands[commandIndex];
			activeCommands[commandIndex] = null;

			if (work != null)
				work();
		}

		public void SuspendOnce()
		{
			for (int i = 0; i < suspendMap.Count; i++)
			{
				suspendMap[i] = true;
			}
		}
	}
}
