using UnityEngine;
using Xunit;

public class ProfileTests : World
{
    [Fact]
    public void EncodedValuesDecodeBackAndOthersDecodeToNothing()
    {
        foreach (string value in new string[] { "", "M629", "USER12 34", "中文 français" })
        {
            Assert.Equal(value, CommonTools.DecodeString(CommonTools.EncodeString(value)));
        }
        Assert.Equal(-250, CommonTools.DecodeStringToInt(CommonTools.EncodeString(-250)));
        Assert.Equal(CommonTools.EncodeString("blockcurrent"), CommonTools.EncodeString("blockcurrent"));
        Assert.Equal(string.Empty, CommonTools.DecodeString("zz"));
        Assert.Equal(0, CommonTools.DecodeStringToInt(string.Empty));
    }

    [Fact]
    public void SavedGoldIsKeptEncodedAndReadBackAfterARestart()
    {
        Profile.Gold = 0;
        Profile.UpdateGold(75);
        Assert.NotEqual("75", PlayerPrefs.GetString("fdb1f267b06093bc"));

        EngineLoop.Reset();
        Profile.Gold = 0;
        Profile.LoadGold();
        Assert.Equal(75, Profile.Gold);
    }
}
