// Stand-in for UnityEngine.UI.InputField: the shared input field stand-in with a Text component, and its selection positions (engine stand-in, not the engine's code).
namespace UnityEngine.UI
{
    public class InputField : InputFieldStandIn<Text>
    {
        protected override void Show(Text textComponent, string text) => textComponent.text = text;
    }
}
