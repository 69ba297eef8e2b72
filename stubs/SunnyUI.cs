// Stand-in for Sunny.UI (not served): its dialogs are message boxes, its controls plain WinForms ones,
// and BaseConfig<T>.Current holds T's defaults.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace Sunny.UI
{
    public enum UIStyle { Blue, Orange }

    public class BaseConfig<T> where T : BaseConfig<T>, new()
    {
        public static T Current { get; } = new T();
    }

    public class UIForm : Form
    {
        /// <summary>Answers the dialogs in tests; left null, a message box asks the user.</summary>
        public static Func<string, bool> Answer;

        bool Ask(string message, string title, MessageBoxButtons buttons, MessageBoxIcon icon)
            => Answer?.Invoke(message) ?? MessageBox.Show(message, title, buttons, icon) != DialogResult.No;

        public bool ShowAskDialog(string title, string message, UIStyle style = UIStyle.Blue, bool showMask = false)
            => Ask(message, title, MessageBoxButtons.YesNo, MessageBoxIcon.Question);

        public void ShowWarningDialog(string message, bool showMask = false)
            => Ask(message, Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);

        public void ShowSuccessDialog(string message, bool showMask = false)
            => Ask(message, Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
    }

    public static class UIMessageTip
    {
        public static void ShowOk(string text, int delay = 1000, object point = null, object parent = null, bool floating = true)
        {
            Console.WriteLine(text);
            if (Form.ActiveForm != null) new ToolTip().Show(text, Form.ActiveForm, 20, 20, delay < 0 ? 1000 : delay);
        }
    }

    public class UIProcessBar : ProgressBar
    {
    }

    /// <summary>A check-box tree; its Text lists the checked nodes.</summary>
    public class UIComboTreeView : TreeView
    {
        public UIComboTreeView() => CheckBoxes = true;

        public override string Text
        {
            get => string.Join("; ", Checked(Nodes).Select(n => n.Text));
            set { }
        }

        static IEnumerable<TreeNode> Checked(TreeNodeCollection nodes)
            => nodes.Cast<TreeNode>().SelectMany(n => (n.Checked ? new[] { n } : new TreeNode[0]).Concat(Checked(n.Nodes)));
    }
}
