// The scenes that the game loads, each built in code as its Unity scene file would hold it.
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Scenes
{
    public static void Register()
    {
        Add(Program.FirstScene, Boot.BuildBoot);
        Add("blankLoader", Menus.BuildBlankLoader);
        Add("agreement", Menus.BuildAgreement);
        Add("rate", Menus.BuildRate);
        Add("title", Menus.BuildTitle);
        Add("select", Menus.BuildSelect);
        Add("game", Game.Build);
        Add("shop", Menus.BuildShop);
        Add("waiting", Menus.BuildWaiting);
        Add("exit", Menus.BuildExit);
        Add(DevTools.MainosScene, DevTools.BuildMainosScene);
    }

    // The objects that live across scenes are made by the first scene; a run that starts at another scene makes them first.
    static void Add(string name, Action builder)
    {
        SceneManager.RegisterScene(name, () =>
        {
            if (GeneralManager.Instance == null)
                Boot.BuildPersistent();
            builder();
        });
    }
}
