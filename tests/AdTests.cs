/*
 * Plays games with ads switched on through to game over, then checks the ad prints, the saved and
 * shown coin totals and the state of the multiply button. GameWithAdsOn clicks through the menu
 * options and hands over to CoinsAtTheCentre, which enters a game through the given button, raises
 * the coin prevalence to 5000 and sets the pause menu's adProbability to 1. The second test calls
 * CoinsAtTheCentre again with the restart button to begin each further run.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class AdTests
{
    /// <summary>Ads turned on in the menu's options, as a player does, then a game whose centre spawns coins.</summary>
    static ObjectorSpawner GameWithAdsOn()
    {
        Start.Menu();
        Play.Click("Menu/OptionsButton");
        Play.Click("Menu/OptionsMenu/Ads");
        return CoinsAtTheCentre();
    }

    static ObjectorSpawner CoinsAtTheCentre(string button = "Menu/PlayButton")
    {
        ObjectorSpawner spawner = Start.CentreField(Start.Enter(button));
        spawner.prevalenceCoin = 5000;
        Play.Find("PauseMenu").GetComponent<PauseMenuScript>().adProbability = 1;
        return spawner;
    }

    [Fact]
    public void TheRewardedMultiplyAddsTheExtraCoinsCountsTheTextUpAndGreysOut()
    {
        GameWithAdsOn();
        Start.Aim(0);
        Start.UntilGameOver();
        // saved is the stored total before the multiply, so a doubling has to add exactly coins on
        // top of it.
        int coins = ObjectorSpawner.gameCoins, saved = PlayerPrefs.GetInt(MenuScript.coinsSave);
        Assert.True(coins >= 100);
        Assert.Equal("x2", Start.Text("PauseMenu/MultiplyCoinsButton/Text"));
        Play.Frames(400);
        // The click must report success and print text containing rewardedVideo.
        Assert.Contains("rewardedVideo", Start.Printed(() => Assert.True(Play.Click("PauseMenu/MultiplyCoinsButton"))));
        Assert.Equal(saved + coins, PlayerPrefs.GetInt(MenuScript.coinsSave));
        Assert.False(Play.Find("PauseMenu/MultiplyCoinsButton").GetComponent<Button>().interactable);
        Assert.Equal(0.5f, Play.Find("PauseMenu/MultiplyCoinsButton/Image").GetComponent<Image>().color.a);
        // 180 frames on, the text is still counting: with 100 coins the shown figure must lie
        // between 101 and 199, and it reaches 200 only after the next 200 frames.
        Play.Frames(180);
        // Word 2 of "You got N coins!" is the number.
        int shown = int.Parse(Start.Text("PauseMenu/GameOverCanvas/PointsText").Split(' ')[2]);
        Assert.InRange(shown, coins + 1, 2 * coins - 1);
        Play.Frames(200);
        Assert.Equal("You got " + 2 * coins + " coins!", Start.Text("PauseMenu/GameOverCanvas/PointsText"));
    }

    [Fact]
    public void AtGameOverAVideoOrTheInterstitialShowsAndTheCoinTextStaysRight()
    {
        GameWithAdsOn();
        bool video = false, interstitial = false;
        // At most 8 runs, stopping early once both the video print and the interstitial print have
        // been seen.
        for (int run = 0; run < 8 && !(video && interstitial); run++)
        {
            Start.Aim(0);
            string printed = Start.Printed(Start.UntilGameOver);
            video |= printed.Contains("Unity Ads: video video");
            interstitial |= printed.Contains("AdMob: interstitial");
            Play.Frames(400);
            Assert.Equal("You got " + ObjectorSpawner.gameCoins + " coins!", Start.Text("PauseMenu/GameOverCanvas/PointsText"));
            // The four keys are released before the restart so that none of them stays held into
            // the next run.
            Start.Keys(false, KeyCode.W, KeyCode.S, KeyCode.UpArrow, KeyCode.DownArrow);
            CoinsAtTheCentre("PauseMenu/RestartButton");
            Play.Frames(1);
        }
        Assert.True(video && interstitial);
    }
}
