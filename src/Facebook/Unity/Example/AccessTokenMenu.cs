/*
 * Shows a button that refreshes the Facebook access token and passes the response to the inherited
 * result handler.
 */
using UnityEngine;
namespace Facebook.Unity.Example
{
    internal class AccessTokenMenu : MenuBase
    {
        protected override void GetGui()
        {
            if (Button("Refresh Access Token"))
            {
                FB.Mobile.RefreshCurrentAccessToken(this.HandleResult);
            }
        }
    }
}
