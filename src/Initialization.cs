/*
 * Loads saved player data and settings from PlayerPrefs into Globals in Awake, ahead of Start
 * callbacks. On first launch, marked by a missing SystemCounter key, it writes defaults and a hash
 * of them. Otherwise it reads every stored value and replaces any out-of-range setting with its
 * default. It then checks a stored MD5 hash over the counter, scores and name. A match bumps the
 * launch counter and stores a fresh hash. A mismatch resets the progress values to defaults and
 * keeps the settings as read.
 */
using System;
using UnityEngine;

[Serializable]
public class Initialization : MonoBehaviour
{
    public virtual void Awake()
    {
        // Defaults are set on every launch, because both branches below fall back to them.
        Globals.defaultPlayerName = "Player";
        Globals.defaultControlType = 0;
        Globals.defaultSensivity = 0.5f;
        Globals.defaultSound = 1;
        Globals.defaultMusic = 1;
        Globals.defaultGraphics = 1;
        if (!PlayerPrefs.HasKey("SystemCounter"))
        {
            PlayerPrefs.SetInt("SystemCounter", 1);
            PlayerPrefs.SetInt("PlayerBestScore", 0);
            PlayerPrefs.SetInt("PlayerLastSendedScore", 0);
            PlayerPrefs.SetString("PlayerName", Globals.defaultPlayerName);
            PlayerPrefs.SetInt("NameChanged", 0);
            // The hashed text is the four progress values joined into one string plus a fixed
            // suffix. Counter 1, best 0, last sent 0 and name Player give 100Player, so this hash
            // matches what the check below computes on the next launch.
            PlayerPrefs.SetString("SystemHash", MD5.MD5Sum("100Player" + "REG_SECRET_PLACEHOLDER"));
            PlayerPrefs.SetInt("SettingsControlType", Globals.defaultControlType);
            PlayerPrefs.SetFloat("SettingsSensivity", Globals.defaultSensivity);
            PlayerPrefs.SetInt("SettingsSound", Globals.defaultSound);
            PlayerPrefs.SetInt("SettingsMusic", Globals.defaultMusic);
            PlayerPrefs.SetInt("SettingsGraphics", Globals.defaultGraphics);
            Globals.launchCounter = 1;
            Globals.bestScore = 0;
            Globals.lastSendedScore = 0;
            Globals.playerName = "Player";
            Globals.nameChanged = 0;
            Globals.controlType = 0;
            Globals.sensivity = 0.5f;
            Globals.sound = 1;
            Globals.music = 1;
            Globals.graphics = 1;
            print("FirstStart");
        }
        else
        {
            Globals.launchCounter = PlayerPrefs.GetInt("SystemCounter");
            Globals.bestScore = PlayerPrefs.GetInt("PlayerBestScore");
            Globals.lastSendedScore = PlayerPrefs.GetInt("PlayerLastSendedScore");
            Globals.playerName = PlayerPrefs.GetString("PlayerName");
            Globals.regHash = PlayerPrefs.GetString("SystemHash");
            Globals.nameChanged = PlayerPrefs.GetInt("NameChanged");
            Globals.controlType = PlayerPrefs.GetInt("SettingsControlType");
            Globals.sensivity = PlayerPrefs.GetFloat("SettingsSensivity");
            Globals.sound = PlayerPrefs.GetInt("SettingsSound");
            Globals.music = PlayerPrefs.GetInt("SettingsMusic");
            Globals.graphics = PlayerPrefs.GetInt("SettingsGraphics");
            // Control type, sound, music and graphics are each valid only as 0 or 1; any other
            // stored value is rewritten to its default and logged.
            if (Globals.controlType != 0 && Globals.controlType != 1)
            {
                PlayerPrefs.SetInt("SettingsControlType", Globals.defaultControlType);
                Globals.controlType = Globals.defaultControlType;
                Debug.LogWarning("Initialization Warning :  Incorrect Control Type Value");
            }
            // Sensitivity must lie in [0, 1]; the negated <= also rejects NaN, since every
            // comparison with NaN is false.
            if (Globals.sensivity < 0f || !(Globals.sensivity <= 1f))
            {
                PlayerPrefs.SetFloat("SettingsSensivity", Globals.defaultSensivity);
                Globals.sensivity = Globals.defaultSensivity;
                Debug.LogWarning("Initialization Warning :  Incorrect Sensivity Value");
            }
            if (Globals.sound != 0 && Globals.sound != 1)
            {
                PlayerPrefs.SetInt("SettingsSound", Globals.defaultSound);
                Globals.sound = Globals.defaultSound;
                Debug.LogWarning("Initialization Warning :  Incorrect Sound Value");
            }
            if (Globals.music != 0 && Globals.music != 1)
            {
                PlayerPrefs.SetInt("SettingsMusic", Globals.defaultMusic);
                Globals.music = Globals.defaultMusic;
                Debug.LogWarning("Initialization Warning :  Incorrect Music Value");
            }
            if (Globals.graphics != 0 && Globals.graphics != 1)
            {
                PlayerPrefs.SetInt("SettingsGraphics", Globals.defaultGraphics);
                Globals.graphics = Globals.defaultGraphics;
                Debug.LogWarning("Initialization Warning :  Incorrect Graphics Value");
            }
            // The hash input joins counter, best score, last sent score and name in this order
            // with no separators. The order must match the one used wherever SystemHash is
            // written.
            string counterText = Globals.launchCounter.ToString();
            string bestScoreText = Globals.bestScore.ToString();
            string lastSendedText = Globals.lastSendedScore.ToString();
            string nameText = Globals.playerName;
            string hashText = Globals.regHash;
            if (MD5.MD5Sum(counterText + bestScoreText + lastSendedText + nameText + "REG_SECRET_PLACEHOLDER").Equals(hashText))
            {
                print("HashTest True");
                Globals.launchCounter++;
                PlayerPrefs.SetInt("SystemCounter", Globals.launchCounter);
                // The new hash uses the incremented counter with the same other values: counter 4,
                // best 120, last sent 80 and name Player hash 412080Player plus the suffix.
                PlayerPrefs.SetString("SystemHash", MD5.MD5Sum(Globals.launchCounter.ToString() + bestScoreText + lastSendedText + nameText + "REG_SECRET_PLACEHOLDER"));
            }
            else
            {
                // On a mismatch only the progress keys are reset. The settings validated above are
                // kept, and the hash is rewritten for the default values so the next launch
                // passes.
                PlayerPrefs.SetInt("SystemCounter", 1);
                PlayerPrefs.SetInt("PlayerBestScore", 0);
                PlayerPrefs.SetInt("PlayerLastSendedScore", 0);
                PlayerPrefs.SetString("PlayerName", Globals.defaultPlayerName);
                PlayerPrefs.SetInt("NameChanged", 0);
                Globals.launchCounter = 1;
                Globals.bestScore = 0;
                Globals.lastSendedScore = 0;
                Globals.playerName = Globals.defaultPlayerName;
                Globals.nameChanged = 0;
                PlayerPrefs.SetString("SystemHash", MD5.MD5Sum("100Player" + "REG_SECRET_PLACEHOLDER"));
                Debug.LogWarning("HashTest False!!!!!!!!");
            }
        }
    }

    public virtual void Start()
    {
    }

    public virtual void Update()
    {
    }
}
