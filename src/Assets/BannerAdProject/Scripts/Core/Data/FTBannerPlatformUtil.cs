using UnityEngine;

namespace Lantevan.BannerAd
{
    public static class FTBannerPlatformUtil
    {
        // the game's package name, as the phone knows it
        public static string packageName
        {
            get
            {
                return AndroidUtil.acitivity.Call<string>("getPackageName");
            }
        }
    }
}
