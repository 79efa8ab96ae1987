/*
 * Picks a texture compression format for the device by getting the GPU extension string from a
 * native library call, storing it in PlayerPrefs under "GPUInfo", and matching it
 * case-insensitively against fixed substrings. getSupportType tests the candidates in a fixed
 * priority, with PVRTC first and ETC2 last, and the first match wins. An empty string or no match
 * falls back to RGB16.
 */
using UnityEngine;
using System;

public class GUIInfo
{
    public enum Support
    {
        RGB16,
        ETC2,
        DXT,
        ASTC,
        ATC,
        PVRTC
    }
    string[] DXT5_STRING = { "s3tc" };
    string[] PVRTC4_STRING = { "pvrtc" };
    string[] ATC8_STRING = { "ATC", "atitc" };
    string[] ETC28_string = { "ETC2" };
    string[] ASTC8X8_STRING = { "astc" };
    public string GetGPUInfo()
    {
        // Only the first call queries the native library. Later calls, including those in later
        // runs, return the stored string.
        if (!PlayerPrefs.HasKey("GPUInfo"))
        {
            string tmp = SDKApi.U3D_GetFromLibrary<string>("A_GetExtensions");
            PlayerPrefs.SetString("GPUInfo", tmp);
            return tmp;
        }
        else
        {
            return PlayerPrefs.GetString("GPUInfo");
        }

    }
    public bool IsSupport(string extension, string[] candidate)
    {
        extension = extension.ToLower();
        for (int i = 0; i < candidate.Length; ++i)
        {
            // This is a substring test with both sides lowercased, so "ATC" matches any extension
            // name that contains "atc".
            if (extension.Contains(candidate[i].ToLower()))
            {
                return true;
            }
        }
        return false;
    }
    public Support getSupportType()
    {
        string status = GetGPUInfo();
        if (string.IsNullOrEmpty(status))
        {
            return Support.RGB16;
        }
        // The order of these checks sets the priority: a device that reports both PVRTC and ASTC
        // gets PVRTC.
        if (IsSupport(status, PVRTC4_STRING))
        {
            return Support.PVRTC;
        }
        if (IsSupport(status, ATC8_STRING))
        {
            return Support.ATC;
        }
        if (IsSupport(status, DXT5_STRING))
        {
            return Support.DXT;
        }
        if (IsSupport(status, ASTC8X8_STRING))
        {
            return Support.ASTC;
        }
        if (IsSupport(status, ETC28_string))
        {
            return Support.ETC2;
        }
        return Support.RGB16;
    }
}
