using UnityEngine;
using Xunit;

public class ProgressTests
{
    static GeneralManager NewGeneralManager()
    {
        GeneralManager gm = null;
        Engine.Build(() =>
        {
            gm = new GameObject("GeneralManager").AddComponent<GeneralManager>();
            gm.powerupData = new GeneralManager.PowerupList[0];
            gm.vehicleData = new[] { new GeneralManager.VehicleList { vehicleName = "HELI", unlockStep = 0 } };
        });
        Fresh.Frames(1);
        return gm;
    }

    [Fact]
    public void StageClearIsSavedAndLoadedByTheNextGeneralManager()
    {
        Fresh.Start();
        PlayerPrefs.SetInt("StageIndex", 1);
        GeneralManager first = NewGeneralManager();
        first.NowPlayingStage(1);
        first.AddKill();
        first.StageClear();

        Engine.Reset();
        GeneralManager second = NewGeneralManager();

        Assert.NotSame(first, second);
        Assert.Equal(1, second.getStageCount());
        Assert.Equal(1, second.getKillCount());
    }
}
