/*
 * Serializes the static CProfile.config to XML, stores it under one PlayerPrefs key and reads it
 * back, both through the static profileManager instance and its single serializer; LoadProfile
 * puts a fresh PROFILE_CONFIG in config when nothing is stored.
 */
using UnityEngine;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

public class CProfileManager
{
    public static CProfileManager profileManager = new CProfileManager();

    private const string PROFILE_KEY = "Profile";

    private XmlSerializer _hSerializer = new XmlSerializer(typeof(CProfile.PROFILE_CONFIG));

    public void SaveProfile()
    {
        StringWriter hText = new StringWriter();
        using (XmlWriter hWriter = XmlWriter.Create(hText))
        {
            _hSerializer.Serialize(hWriter, CProfile.config);
        }
        PlayerPrefs.SetString(PROFILE_KEY, hText.ToString());
        // Save writes the preferences to disk now rather than only when the application quits.
        PlayerPrefs.Save();
    }

    // Sin perfil guardado, el de un jugador nuevo
    public void LoadProfile()
    {
        string sProfile = PlayerPrefs.GetString(PROFILE_KEY, "");

        if (sProfile == "")
        {
            CProfile.config = new CProfile.PROFILE_CONFIG();
        }
        else
        {
            CProfile.config = (CProfile.PROFILE_CONFIG)_hSerializer.Deserialize(new StringReader(sProfile));
        }
    }
}
