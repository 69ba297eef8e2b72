/*
 * Frees the form's component container on explicit disposal, then lets the base form finish
 * disposing.
 */
using Obsalin;
using System.Windows.Forms;

namespace Obsalin
{
    public partial class FrmBusinesslistComNg : FrmWithCallBack
    {
        protected override void Dispose(bool disposing)
        {
            // When disposing is false, managed components are left untouched.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
