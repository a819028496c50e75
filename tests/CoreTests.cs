/*
 * These tests check two small pieces of game logic without a scene file. The first checks that
 * GameData starts with its first-run coins and gems and that a spend survives a save and a reload
 * of the prefs. The second builds a bare GameController with seven empty levels, sets off a coin
 * bonus and catches what the static bonus event reports.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class CoreTests : GameTest
{
    [Fact]
    public void WalletStartsWithItsFirstRunValuesAndKeepsWhatIsSpentAcrossRuns()
    {
        var gameData = ScriptableObject.CreateInstance<GameData>();
        Assert.Equal(2000, gameData.TotalCoin);
        Assert.Equal(30, gameData.TotalGem);

        gameData.TotalCoin -= 500;
        gameData.TotalGem -= 10;
        // One engine step lets the changed totals be saved, and Prefs.Reload then reads them back
        // as a new run would.
        Engine.Step();
        Prefs.Reload();

        var nextRun = ScriptableObject.CreateInstance<GameData>();
        Assert.Equal(1500, nextRun.TotalCoin);
        Assert.Equal(20, nextRun.TotalGem);
    }

    [Fact]
    public void CoinPickupGetsItsLevelScaledValue()
    {
        var gameData = ScriptableObject.CreateInstance<GameData>();
        gameData.selectedLevel = 7;
        var waves = ScriptableObject.CreateInstance<WaveManager>();
        // Seven levels, each holding one empty wave, so selected level 7 has data to read.
        waves.waveLevel = Enumerable.Range(0, 7).Select(_ => new Level { listWaves = new List<Wave> { new Wave { listUnits = new List<Unit>() } } }).ToList();
        BonusSomething coin = null;
        Engine.Build(() =>
        {
            var gc = new GameObject("GameController").AddComponent<GameController>();
            gc.gameData = gameData;
            gc.waveData = waves;
            gc.textGetCoinEffect = new List<TextDamagedEffect>();
            coin = new GameObject("Coin").AddComponent<BonusSomething>();
            coin.bonusWhat = Bonus.COIN;
        });
        var got = new List<(Bonus, int)>();
        // The listener keeps each bonus kind and value; removing it in finally keeps the static
        // event from carrying it into other tests.
        BonusSomething.BonusDelegate listener = (what, value, time) => got.Add((what, value));
        BonusSomething.bonus += listener;
        try
        {
            coin.TriggerEvent();
        }
        finally { BonusSomething.bonus -= listener; }

        var (bonus, amount) = Assert.Single(got);
        Assert.Equal(Bonus.COIN, bonus);
        // The range is 210, give or take ten percent.
        Assert.InRange(amount, 189, 231);
    }
}
