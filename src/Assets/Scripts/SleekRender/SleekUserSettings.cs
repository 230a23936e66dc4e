/*
 * Lets the settings menu switch SleekRender post-processing on this object. DoSetup swaps the
 * shared settings asset for a runtime copy, so vignette and bloom changes affect only this
 * instance. It then applies the saved VideoFXSetting: a value above 0 enables bloom and the
 * effect, otherwise both are turned off.
 */
using System;
using UnityEngine;
using SleekRender;

[RequireComponent(typeof(SleekRenderPostProcess))]
public class SleekUserSettings : MonoBehaviour
{
    // Scripted Values for the settings menu

    public SleekRenderPostProcess behaviour;
    SleekRenderSettings m_Profile;

    void Start()
    {
        DoSetup();
    }

    void DoSetup()
    {
        if (behaviour == null) behaviour = GetComponent<SleekRenderPostProcess>();
        // With no settings asset there is nothing to copy, so the component disables itself;
        // m_Profile stays null and the vignette setters do nothing.
        if (behaviour.settings == null) { this.enabled = false; return; }
        m_Profile = UnityEngine.Object.Instantiate(behaviour.settings);
        behaviour.settings = m_Profile;
        if (PlayerPrefs.GetInt("VideoFXSetting") > 0) ToggleQuality(true);
        else ToggleQuality(false);
    }

    public void SetVignette(bool status)
    {
        if (m_Profile != null)
        {
            m_Profile.vignetteEnabled = status;
        }
    }

    public void SetVignette(bool status, Color vignetteCol)
    {
        if (m_Profile != null)
        {
            m_Profile.vignetteEnabled = status;
            m_Profile.vignetteColor = vignetteCol;
        }
    }

    public void ToggleQuality(bool status)
    {
        if (m_Profile != null)
        {
            m_Profile.bloomEnabled = status;
        }
        behaviour.enabled = status;
    }
}
