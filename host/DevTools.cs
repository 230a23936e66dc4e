// The developer tools that no menu scene holds: a debug panel in the "game" scene (hidden outside test builds by TestVersionHide, as the
// menus' debug panels are) and the ad test scene "debugMainos" for DebugMainosScene (no code loads it: start the host at it).
using UnityEngine;
using UnityEngine.UI;

public static class DevTools
{
    public const string MainosScene = "debugMainos";

    // FPS counter, frame capture (PNGs into ./videokaappaus[N]), the enemy-follow flag, enemies as missile targets, a marker at the
    // enemies' average position, and a keyboard-driven test heli (arrows/WASD move it, IJKL aim its gun, 1-9 pick the gun's fire).
    public static void BuildGamePanel(Transform canvas)
    {
        GameObject panel = Make.Ui("DebugPanel", canvas, 640f, 360f, 1280f, 720f);
        TestVersionHide hide = panel.AddComponent<TestVersionHide>();
        hide.hideWhenTest = false;
        hide.target = panel;
        panel.AddComponent<FPSDisplay>();
        panel.AddComponent<VideoCaptureCS>();
        panel.AddComponent<DebugEnemyPool>();
        Text follow = Make.Text("EnemyFollowText", panel.transform);
        follow.transform.position = new Vector3(80f, 600f, 0f);
        follow.gameObject.AddComponent<DebugTextEnemyFollow>();
        Make.Obj("AvgPosMarker", panel.transform, 0, typeof(DebugAvgPos));
        GameObject heli = Make.Obj("DevHeli", panel.transform, 0, typeof(DebugInputRotate));
        DebugPlayerGun gun = Make.Obj("DevGun", heli.transform, 0).AddComponent<DebugPlayerGun>();
        PoolManager pool = Object.FindObjectOfType<PoolManager>(); // (its Awake may not have run yet when the run starts at this scene)
        gun.bulletPrefabs = new[] { pool.playerBullet, pool.strongPowerupBullet };
        DevJoy joy = panel.AddComponent<DevJoy>();
        joy.player = heli.transform;
        joy.gun = gun.transform;
    }

    public static void BuildMainosScene()
    {
        Make.Camera("Main Camera");
        Transform canvas = Make.Canvas().transform;
        Make.Text("AdText", canvas, "TEST AD").transform.position = new Vector3(640f, 400f, 0f);
        DebugMainosScene ad = Make.Obj("DebugMainosScene", canvas).AddComponent<DebugMainosScene>();
        Button close = Make.Button("CloseAdButton", canvas, () => ad.CloseAd(), 1200f, 660f);
        Make.Text("CloseAdButtonLabel", close.transform, "X").transform.position = close.transform.position;
    }
}
