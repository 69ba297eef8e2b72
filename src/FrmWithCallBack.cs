namespace Obsalin
{
    /// <summary>
    /// A form that a host program loads as a plug-in: the host hands in its menu, called back by
    /// name, and the account.
    /// </summary>
    public class FrmWithCallBack : Sunny.UI.UIForm
    {
        public dynamic FrmMenu { get; set; }

        public Account Account { get; set; }
    }
}
