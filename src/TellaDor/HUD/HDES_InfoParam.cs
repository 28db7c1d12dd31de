using UnityEngine.UI;

namespace TellaDor.HUD
{
    /// <summary>
    /// One row of a parameter list: the parameter's title and its value.
    /// </summary>
    public class HDES_InfoParam : AbstractHComponentDescriptor
    {
        public Text m_Title;
        public Text m_Value;

        public void SetParamValue(string value)
        {
            m_Value.text = value;
        }
    }
}
