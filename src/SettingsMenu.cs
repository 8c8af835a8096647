/*
 * Fills the resolution dropdown with the display's distinct sizes and applies volume, full-screen
 * and resolution choices. SetResolution indexes the array that Start builds, so dropdown indices
 * must match array indices.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;
using System.Linq;

public class SettingsMenu : MonoBehaviour
{
    public AudioMixer audiomixer;
    public Dropdown resolutiondropdown;
    private Resolution[] resolutions;
    public void Start()
    {
        // Copying only the width and height drops the refresh rate, so Distinct merges a size that
        // is listed once per refresh rate.
        resolutions = Screen.resolutions.Select(resolution => new Resolution
        {
            width = resolution.width,
            height = resolution.height

        }).Distinct().ToArray();
        resolutiondropdown.ClearOptions();

        List<string> options = new List<string>();
        int currentResolutionIndex = 0;
        for (int i = 0; i < resolutions.Length; i++)
        {
            string option = resolutions[i].width + "x" + resolutions[i].height;
            options.Add(option);

            // Selects the entry that matches the current window size; if none matches, index 0
            // stays selected.
            if (resolutions[i].width == Screen.width && resolutions[i].height == Screen.height)
            {
                currentResolutionIndex = i;
            }
        }
        resolutiondropdown.AddOptions(options);
        resolutiondropdown.value = currentResolutionIndex;
        resolutiondropdown.RefreshShownValue();
    }


    public void SetVolume(float volume)
    {
        audiomixer.SetFloat("Volume", volume);
    }

    public void SetFullScreen(bool isFullScreen)
    {
        Screen.fullScreen = isFullScreen;
    }
    public void SetResolution(int ResolutionIndex)
    {
        Resolution resolution = resolutions[ResolutionIndex];
        // Keeps the current full-screen state while changing the size.
        Screen.SetResolution(resolution.width, resolution.height, Screen.fullScreen);
    }
}
