/*
 * Opens the browser on a prefilled Facebook feed dialog or Twitter tweet page that links to the
 * game's store page. All text is URL-escaped before it is added as a query parameter.
 */
using System;
using UnityEngine;

[Serializable]
public class SocialShare : MonoBehaviour
{
    [NonSerialized]
    private static string twitterURL = "http://twitter.com/intent/tweet";
    [NonSerialized]
    private static string facebookURL = "https://www.facebook.com/dialog/feed";
    [NonSerialized]
    private static string fbAppId = "YOUR_FACEBOOK_APP_ID";
    [NonSerialized]
    private static string fbPictureLink = "https://media.example/share-picture.png";
    [NonSerialized]
    private static string appGroupLink = "https://play.google.com/store/apps/details?id=com.ZENVERIA.SPACESHIFT";
    public static void ShareFacebook(string caption, string description)
    {
        // The feed dialog gets the app id, the store link, a picture, a fixed title, the caption
        // and description, and an address to redirect to after posting.
        Application.OpenURL(facebookURL + "?app_id=" + fbAppId + "&link=" + WWW.EscapeURL(appGroupLink) + "&picture=" + WWW.EscapeURL(fbPictureLink) + "&name=" + WWW.EscapeURL("Space Shift") + "&caption=" + WWW.EscapeURL(caption) + "&description=" + WWW.EscapeURL(description) + "&redirect_uri=" + WWW.EscapeURL("http://www.facebook.com/"));
    }

    public static void ShareTwitter(string text, string relatedAcc)
    {
        Application.OpenURL(twitterURL + "?text=" + WWW.EscapeURL(text) + "&url=" + WWW.EscapeURL(appGroupLink) + "&related=" + WWW.EscapeURL(relatedAcc) + "&lang=en");
    }
}
