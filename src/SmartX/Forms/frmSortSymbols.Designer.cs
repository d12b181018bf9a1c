using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using Nevron.UI.WinForm.Controls;

namespace SmartX.Forms;

partial class frmSortSymbols<T>
{
    /// <summary>
    /// Требуется переменная конструктора.
    /// </summary>
    private IContainer components;

    private NListBox nListBox1;
    private TableLayoutPanel tableLayoutPanel1;
    private MenuStrip m_Menu;
    private ToolStripMenuItem mnuUp;
    private ToolStripMenuItem mnuDown;

    /// <summary>
    /// Освободить все используемые ресурсы.
    /// </summary>
    /// <param name="disposing">истинно, если управляемый ресурс должен быть удален; иначе ложно.</param>
    protected override void Dispose(bool disposing)
    {
        if (disposing && (components != null))
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    #region Код, автоматически созданный конструктором форм Windows

    /// <summary>
    /// Требуемый метод для поддержки конструктора - не изменяйте 
    /// содержимое этого метода с помощью редактора кода.
    /// </summary>
    private void InitializeComponent()
    {
        ComponentResourceManager resources = new ComponentResourceManager(typeof(frmSortSymbols<T>));
        nListBox1 = new NListBox();
        tableLayoutPanel1 = new TableLayoutPanel();
        m_Menu = new MenuStrip();
        mnuUp = new ToolStripMenuItem();
        mnuDown = new ToolStripMenuItem();
        tableLayoutPanel1.SuspendLayout();
        m_Menu.SuspendLayout();
        SuspendLayout();
        // 
        // nListBox1
        // 
        nListBox1.AllowDrop = true;
        nListBox1.ColumnOnLeft = false;
        nListBox1.Dock = DockStyle.Fill;
        nListBox1.Location = new Point(3, 3);
        nListBox1.Name = "nListBox1";
        nListBox1.Size = new Size(198, 532);
        nListBox1.TabIndex = 0;
        // 
        // tableLayoutPanel1
        // 
        tableLayoutPanel1.BackColor = Color.Transparent;
        tableLayoutPanel1.ColumnCount = 1;
        tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
        tableLayoutPanel1.Controls.Add(nListBox1, 0, 0);
        tableLayoutPanel1.Dock = DockStyle.Fill;
        tableLayoutPanel1.Location = new Point(0, 24);
        tableLayoutPanel1.Name = "tableLayoutPanel1";
        tableLayoutPanel1.RowCount = 1;
        tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
        tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
        tableLayoutPanel1.Size = new Size(204, 538);
        tableLayoutPanel1.TabIndex = 2;
        // 
        // m_Menu
        // 
        m_Menu.Items.AddRange(new ToolStripItem[] { mnuUp, mnuDown });
        m_Menu.Location = new Point(0, 0);
        m_Menu.Name = "m_Menu";
        m_Menu.Size = new Size(204, 24);
        m_Menu.TabIndex = 3;
        m_Menu.Text = "menuStrip1";
        // 
        // mnuUp
        // 
        mnuUp.Name = "mnuUp";
        mnuUp.Size = new Size(59, 20);
        mnuUp.Text = "↑ Вверх";
        mnuUp.Click += mnuUp_Click;
        // 
        // mnuDown
        // 
        mnuDown.Name = "mnuDown";
        mnuDown.Size = new Size(54, 20);
        mnuDown.Text = "↓ Вниз";
        mnuDown.Click += mnuDown_Click;
        // 
        // frmSortSymbols
        // 
        AutoScaleMode = AutoScaleMode.None;
        ClientSize = new Size(204, 562);
        Controls.Add(tableLayoutPanel1);
        Controls.Add(m_Menu);
        MaximizeBox = false;
        MaximumSize = new Size(220, 1800);
        MinimizeBox = false;
        MinimumSize = new Size(220, 200);
            Name = "frmSortSymbols";
        Text = "Порядок котировок";
        tableLayoutPanel1.ResumeLayout(false);
        m_Menu.ResumeLayout(false);
        m_Menu.PerformLayout();
        ResumeLayout(false);
        PerformLayout();

    }

    #endregion
    }
