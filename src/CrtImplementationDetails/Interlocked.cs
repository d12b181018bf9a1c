/*
 * Defines the exception types raised when a mixed C++ module fails to load, plus a singleton that
 * collects EventHandler callbacks and runs them when the current AppDomain unloads or the process
 * exits. ModuleLoadExceptionHandlerException carries a nested exception next to the primary
 * InnerException, prints both in ToString and round-trips the nested one through serialization.
 * ModuleUninitializer builds its only instance in the static constructor, and that instance
 * subscribes to DomainUnload and ProcessExit. A single static lock guards both registration and
 * the unload pass, and handlers run newest first.
 */
using System;
using System.Collections;
using System.Runtime.CompilerServices;
using System.Runtime.ConstrainedExecution;
using System.Runtime.Serialization;
using System.Security;
using System.Threading;

namespace CrtImplementationDetails
{
	[Serializable]
	internal class Exception : System.Exception
	{
		public Exception(string message, System.Exception innerException) : base(message, innerException)
		{
		}

		public Exception(string message) : base(message)
		{
		}

		protected Exception(SerializationInfo info, StreamingContext context) : base(info, context)
		{
		}
	}
}

namespace CrtImplementationDetails
{
	[Serializable]
	internal class ModuleLoadException : System.Exception
	{
		public const string Nested = "A nested exception occurred after the primary exception that caused the C++ module to fail to load.\n";

		public ModuleLoadException(string message, System.Exception innerException) : base(message, innerException)
		{
		}

		public ModuleLoadException(string message) : base(message)
		{
		}

		protected ModuleLoadException(SerializationInfo info, StreamingContext context) : base(info, context)
		{
		}
	}
}

namespace CrtImplementationDetails
{
	[Serializable]
	internal class ModuleLoadExceptionHandlerException : ModuleLoadException
	{
		/// <summary>
		/// Placeholders are {0} runtime type, {1} message, {2} primary inner exception text and {3}
		/// nested exception text.
		/// </summary>
		private const string formatString = "\n{0}: {1}\n--- Start of primary exception ---\n{2}\n--- End of primary exception ---\n\n--- Start of nested exception ---\n{3}\n--- End of nested exception ---\n";

		private System.Exception m_NestedException;

		public ModuleLoadExceptionHandlerException(string message, System.Exception innerException, System.Exception nestedException) : base(message, innerException)
		{
			this.NestedException = nestedException;
		}

		public System.Exception NestedException
		{
			get
			{
				return this.m_NestedException;
			}
			set
			{
				this.m_NestedException = value;
			}
		}

		public override string ToString()
		{
			// A missing inner or nested exception becomes an empty section, so both start and end
			// markers are still printed.
			string innerText = ((base.InnerException == null) ? string.Empty : base.InnerException.ToString());
			string nestedText = ((this.NestedException == null) ? string.Empty : this.NestedException.ToString());
			object[] args = new object[]
			{
				base.GetType(),
				(base.Message == null) ? string.Empty : base.Message,
				(innerText == null) ? string.Empty : innerText,
				(nestedText == null) ? string.Empty : nestedText
			};
			string result = string.Format(ModuleLoadExceptionHandlerException.formatString, args);
			GC.KeepAlive(this);
			return result;
		}

		[SecurityCritical]
		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			base.GetObjectData(info, context);
			// The key must match the one read by the serialization constructor, or the nested
			// exception is lost on deserialization.
			info.AddValue("NestedException", this.NestedException, typeof(System.Exception));
			GC.KeepAlive(this);
		}

		protected ModuleLoadExceptionHandlerException(SerializationInfo info, StreamingContext context) : base(info, context)
		{
			this.NestedException = (System.Exception)info.GetValue("NestedException", typeof(System.Exception));
			GC.KeepAlive(this);
		}
	}
}

namespace CrtImplementationDetails
{
	internal class ModuleUninitializer : Stack
	{
		/// <summary>
		/// Shared by AddHandler and SingletonDomainUnload, so a handler cannot be pushed while the
		/// stack is being run.
		/// </summary>
		private static object @lock;

		internal static ModuleUninitializer _ModuleUninitializer;

		[SecuritySafeCritical]
		internal void AddHandler(EventHandler handler)
		{
			bool lockTaken = false;
			RuntimeHelpers.PrepareConstrainedRegions();
			try
			{
				RuntimeHelpers.PrepareConstrainedRegions();
				// lockTaken turns true only once the monitor is held, so the finally releases only
				// a lock this call owns.
				Monitor.Enter(ModuleUninitializer.@lock, ref lockTaken);
				// Prepares the handler ahead of time so it can later run inside the constrained
				// unload region.
				RuntimeHelpers.PrepareDelegate(handler);
				base.Push(handler);
			}
			finally
			{
				if (lockTaken)
				{
					Monitor.Exit(ModuleUninitializer.@lock);
				}
			}
		}

		[SecurityCritical]
		static ModuleUninitializer()
		{
			// The lock is assigned before the instance exists, so it is ready before any caller
			// can reach AddHandler through _ModuleUninitializer.
			ModuleUninitializer.@lock = new object();
			ModuleUninitializer._ModuleUninitializer = new ModuleUninitializer();
		}

		[SecuritySafeCritical]
		private ModuleUninitializer()
		{
			// One delegate is attached to both events, so each of them that fires runs every
			// registered handler.
			EventHandler unloadHandler = new EventHandler(SingletonDomainUnload);
			AppDomain.CurrentDomain.DomainUnload += unloadHandler;
			AppDomain.CurrentDomain.ProcessExit += unloadHandler;
		}

		[SecurityCritical]
		[PrePrepareMethod]
		private void SingletonDomainUnload(object source, EventArgs arguments)
		{
			bool lockTaken = false;
			RuntimeHelpers.PrepareConstrainedRegions();
			try
			{
				RuntimeHelpers.PrepareConstrainedRegions();
				Monitor.Enter(ModuleUninitializer.@lock, ref lockTaken);
				// Enumerating a Stack goes from top to bottom without popping, so the newest
				// handler runs first and all handlers stay registered.
				IEnumerator enumerator = base.GetEnumerator();
				try
				{
					// A throwing handler ends the loop, but the finally blocks still dispose the
					// enumerator and release the lock.
					while (enumerator.MoveNext())
					{
						((EventHandler)enumerator.Current).Invoke(source, arguments);
					}
				}
				finally
				{
					IDisposable disposable = enumerator as IDisposable;
					if (disposable != null)
					{
						disposable.Dispose();
					}
				}
			}
			finally
			{
				if (lockTaken)
				{
					Monitor.Exit(ModuleUninitializer.@lock);
				}
			}
		}
	}
}

namespace CrtImplementationDetails
{
	[Serializable]
	internal class OpenMPWithMultipleAppdomainsException : System.Exception
	{
		protected OpenMPWithMultipleAppdomainsException(SerializationInfo info, StreamingContext context) : base(info, context)
		{
		}

		public OpenMPWithMultipleAppdomainsException()
		{
		}
	}
}
