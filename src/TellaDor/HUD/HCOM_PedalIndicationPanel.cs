namespace TellaDor.HUD
{
    /// <summary>
    /// In-game panel of pedal indications: shown while an indication is up, hidden otherwise.
    /// </summary>
    public class HCOM_PedalIndicationPanel : AbstractHComponentWithMessagingSupport
    {
        public override void ShowMessage(IHUDMessage message)
        {
            gameObject.SetActive(true);
        }

        public override void HideMessage(IHUDMessage message)
        {
            gameObject.SetActive(false);
        }
    }
}
