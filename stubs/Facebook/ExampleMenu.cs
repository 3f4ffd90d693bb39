// Stand-in for the Facebook SDK sample's menu base (Facebook.Unity.Example): not the real sample.
// The sample draws its buttons with IMGUI; here nothing is drawn, and Press(label) is a tap on the button of that label.
using UnityEngine;

namespace Facebook.Unity.Example
{
    public abstract class MenuBase : MonoBehaviour
    {
        string pressed;

        protected abstract void GetGui();

        public void Press(string label)
        {
            pressed = label;
            try { GetGui(); } finally { pressed = null; }
        }

        protected bool Button(string label)
        {
            return label == pressed;
        }

        protected void HandleResult(IResult result)
        {
            string response;
            if (result == null)
                response = "Null Response";
            else if (!string.IsNullOrEmpty(result.Error))
                response = "Error Response:\n" + result.Error;
            else if (result.Cancelled)
                response = "Cancelled Response:\n" + result.RawResult;
            else if (!string.IsNullOrEmpty(result.RawResult))
                response = "Success Response:\n" + result.RawResult;
            else
                response = "Empty Response";
            LogView.AddLog(response);
        }
    }

    public static class LogView
    {
        public static void AddLog(string line)
        {
            Debug.Log(line);
        }
    }

    public static class Constants
    {
        public static bool IsMobile
        {
            get { return Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer; }
        }
    }
}
