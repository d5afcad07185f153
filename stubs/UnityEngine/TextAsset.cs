// Stand-in for the Unity engine: TextAsset
namespace UnityEngine
{
    public class TextAsset : Object
    {
        private string m_Text;

        public TextAsset(string text)
        {
            m_Text = text;
        }

        public string text
        {
            get { return m_Text; }
        }
    }
}
