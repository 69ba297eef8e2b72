/*
 * A dialog that shows a Mapster copy of the session settings in a property grid. Render must run
 * before it is shown. OK writes the edited copy back to Session.Cfg, so Cancel leaves the original
 * untouched.
 */
using Mapster;
using Sunny.UI;
using System.Windows.Forms;

namespace Obsalin
{
    /// <summary>Edits a copy of the session's settings; OK writes the copy back.</summary>
    public class FrmBusinesslistComNgSetting : UIForm
    {
        readonly AppSession Session;
        readonly PropertyGrid Grid = new PropertyGrid { Dock = DockStyle.Fill };
        readonly Button BtnOK = new Button { Text = "OK", Dock = DockStyle.Bottom, DialogResult = DialogResult.OK };
        readonly Button BtnCancel = new Button { Text = "Cancel", Dock = DockStyle.Bottom, DialogResult = DialogResult.Cancel };

        public bool IsOK { get; private set; }

        public FrmBusinesslistComNgSetting(AppSession session)
        {
            Session = session;
            Controls.Add(Grid);
            Controls.Add(BtnOK);
            Controls.Add(BtnCancel);
            AcceptButton = BtnOK;
            CancelButton = BtnCancel;
            Width = 450;
            Height = 500;
            BtnOK.Click += (s, e) =>
            {
                // Swaps in the edited copy object itself, so Session.Cfg ends up referring to the
                // grid's object.
                Session.Cfg = (AppSettings)Grid.SelectedObject;
                IsOK = true;
            };
        }

        public void Render()
        {
            Text = BaseConfig<TranslationTexts>.Current.OtherOptions;
            // Edits go to this copy, not to Session.Cfg, until OK is pressed.
            Grid.SelectedObject = Session.Cfg.Adapt<AppSettings>();
        }
    }
}
