/*
 * Holds app-wide settings and platform hooks. Manager exposes its appid and channel fields through
 * static properties read from the KBI Instance. The abstract classes declare message display, app
 * review and background-listener calls for platform code to implement.
 */
using VELMENEX.DevKit.APP;

namespace VELMENEX.DevKit.APP
{
    public class Manager : KBI<Manager>
    {
        public string appid;
        public string channel;

        public static string AppId { get { return Instance.appid; } }
        public static string Channel { get { return Instance.channel; } }

        /// <summary>
        /// Chooses a store page by platform: the App Store page for the configured AppId on iOS,
        /// the Play Store page for the app identifier on Android, and a fixed web page anywhere
        /// else, including the editor.
        /// </summary>
        public static string AppUrl
        {
            get
            {
                switch (UnityEngine.Application.platform)
                {
                    case UnityEngine.RuntimePlatform.IPhonePlayer:
                        return "https://itunes.apple.com/app/id" + AppId;
                    case UnityEngine.RuntimePlatform.Android:
                        return "https://play.google.com/store/apps/details?id=" + UnityEngine.Application.identifier;
                    default:
                        return "https://www.baidu.com/";
                }
            }
        }
    }

    public abstract class AShowMessage : KBI<AShowMessage>
    {
        public abstract void ShowMessage(string msg);
    }

    public abstract class AReviewApp : KBI<AReviewApp>
    {
        public abstract void ReviewApp(string appid);
    }

    public abstract class AAddBackgroundListener : KBI<AAddBackgroundListener>
    {
        public abstract void AddBackgroundListener(System.Action a);
    }
}
