// Stand-in for the host program that loads the tool as a plug-in: it creates the form, hands it a
// menu stand-in and an Account, calls LoadPlugin and runs the form.
using Obsalin;
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Windows.Forms;

namespace Host
{
    /// <summary>The host's menu: prints each call the tool makes on it, by name and arguments.</summary>
    public class Menu : DynamicObject
    {
        public readonly List<string> Calls = new List<string>();

        public override bool TryInvokeMember(InvokeMemberBinder binder, object[] args, out object result)
        {
            string call = binder.Name + "(" + string.Join(", ", args) + ")";
            Calls.Add(call);
            Console.WriteLine("menu: " + call);
            result = null;
            return true;
        }
    }

    public static class Program
    {
        public static FrmBusinesslistComNg Create()
        {
            var form = new FrmBusinesslistComNg { FrmMenu = new Menu(), Account = new Account() };
            form.LoadPlugin();
            return form;
        }

        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.Run(Create());
        }
    }
}
