/*
 * Saves the state held in PlayerPreferences to a text file and restores it from one, using a flat
 * format of name:type=value entries, each ended by ';'. Export walks a fixed list of fields, then
 * the objective, assignment and active-assignment collections, and writes one entry per value.
 * Import splits the text back apart and writes each entry straight into PlayerPrefs, choosing the
 * setter by its type tag. It then saves PlayerPrefs, calls PlayerPreferences.Load and raises the
 * reset event. The two methods share no state; they only agree on the text format.
 */
using System;
using System.Globalization;
using System.IO;
using Core.Messaging.UI;
using UnityEngine;

namespace Core.Loading
{
    /// <summary>
    /// Holds no state; both methods take a full file path and do their file I/O synchronously on
    /// the calling thread.
    /// </summary>
    public static class SaveStateFileIOStreamer
    {
        #region streaming
        // reads a .cywsav file located at the given full path,
        // replaces current save state with contents of file
        public static void ImportSaveStateFromPath(string fullPath)
        {
            // The file is read before anything is cleared, so a missing or unreadable path throws
            // here and leaves the current save state untouched. An empty file gets past this point
            // and ends with a cleared state, because splitting "" yields one empty element and the
            // loop below then runs zero times.
            var fileText = File.ReadAllText(fullPath);

            // wipe save state in playerprefs
            PlayerPreferences.Clear();

            // set correct last played version
            PlayerPreferences.lastPlayedVersion = Application.version;

            // chop string into substrings between ';'
            var substrings = fileText.Split(';');

            // iterate over substrings
            // skip last because last char is ';'
            for (var i = 0; i < substrings.Length - 1; i++)
            {
                // out of each substring, split the string at '='
                var keyData = substrings[i].Split('=');
                // this is the value part of the data (the right hand side of the expression)
                var valueString = keyData[1];
                // split off type data
                var nameAndType = keyData[0].Split(':');
                // determine data type
                var nameString = nameAndType[0];
                // Worked example: the entry "Coins:int=250" splits at '=' into "Coins:int" and
                // "250", then at ':' into name "Coins" and type "int", giving SetInt("Coins",
                // 250). The format has no escaping, so names and string values must not contain
                // ';', '=' or ':'. An entry with no '=' or no ':' throws on these indexes, after
                // the state has already been cleared.
                var typeString = nameAndType[1];
                
                // Logs every imported entry to the Unity console, one line each.
                Debug.Log(nameString + ": " + typeString + " = " + valueString);

                // The type tag picks the PlayerPrefs setter; a tag outside these four matches no
                // case and the entry is skipped without error.
                switch (typeString)
                {
                    // PlayerPrefs has no bool setter, so bools are stored as ints: the exported
                    // text "True" or "False" is parsed without regard to case and becomes 1 or 0.
                    case "bool":
                        PlayerPrefs.SetInt(nameString, Convert.ToInt32(Convert.ToBoolean(valueString)));
                        break;
                    case "int":
                        // A value that is not a whole number, such as "2.5", throws a
                        // FormatException here, with the earlier entries already written and the
                        // rest not.
                        PlayerPrefs.SetInt(nameString, Convert.ToInt32(valueString));
                        break;
                    case "float":
                        // Floats are parsed with the invariant culture to match the invariant
                        // formatting on export, so "0.75" reads back as 0.75 even where the system
                        // decimal separator is a comma.
                        PlayerPrefs.SetFloat(nameString, 
                            float.Parse(valueString, CultureInfo.InvariantCulture.NumberFormat));
                        break;
                    case "string":
                        // Stored as is, including the empty value that export writes for unused
                        // active-assignment slots.
                        PlayerPrefs.SetString(nameString, valueString);
                        break;
                }
            }
            
            // save to disk
            PlayerPrefs.Save();
            
            // reload save state
            PlayerPreferences.Load();
            
            // reset ui elements (menu)
            UIMessageBus.InvokeResetButton();
        }
        
        // writes current save state to a .cywsav file,
        // located at the given full path.
        public static void ExportSaveStateToPath(string fullPath)
        {
            // StreamWriter creates the file or overwrites an existing one, and the using block
            // disposes it at the end, which flushes the buffered text to disk. Entries are written
            // back to back with no line breaks, so the whole save is a single line.
            using (var writer = new StreamWriter(fullPath))
            {
                // These local functions capture the writer and fix the entry format in one place;
                // bool.ToString yields "True" or "False", which the import path accepts.
                void WriteBool(string name, bool value) => writer.Write($"{name}:bool={value};");
                void WriteInt(string name, int value) => writer.Write($"{name}:int={value};");
                // Invariant culture keeps the decimal point a '.', whatever the system culture.
                void WriteFloat(string name, float value) =>
                    writer.Write($"{name}:float={value.ToString(CultureInfo.InvariantCulture)};");
                void WriteString(string name, string value) => writer.Write($"{name}:string={value};");
                
                // Import handles each entry on its own, so the order here does not matter to it;
                // these names become the PlayerPrefs keys on import.
                WriteBool("AcceptedTOS", PlayerPreferences.acceptedTOS);
                
                WriteBool("HasPlayedAtLeastOnce", PlayerPreferences.hasPlayedAtLeastOnce);
                
                WriteString("LastPlayedVersion", PlayerPreferences.lastPlayedVersion);
                
                WriteFloat("SFXVolume", PlayerPreferences.sfxVolume);
                
                WriteFloat("BGMVolume", PlayerPreferences.bgmVolume);
                
                WriteBool("Fullscreen", PlayerPreferences.fullscreen);
                
                WriteInt("Language", PlayerPreferences.language);

                WriteBool("VisibleJoystick", PlayerPreferences.visibleJoystick);
                
                WriteBool("DamageNumbers", PlayerPreferences.damageNumbers);
                
                WriteBool("PerformanceMode", PlayerPreferences.performanceMode);
                
                WriteInt("Coins", PlayerPreferences.currency);
                
                WriteInt("TotalCoinsSpentOnPassiveSkills", PlayerPreferences.totalSpentOnPassiveSkills);
                
                // Completion flags follow the pattern Beat{location}{mode}Mode: three modes for
                // each of the four locations.
                WriteBool("BeatParisHordeMode", PlayerPreferences.beatParisHordeMode);
                
                WriteBool("BeatParisNightMode", PlayerPreferences.beatParisNightMode);
                
                WriteBool("BeatParisEliteMode", PlayerPreferences.beatParisEliteMode);
                
                WriteBool("BeatBerlinHordeMode", PlayerPreferences.beatBerlinHordeMode);
                
                WriteBool("BeatBerlinNightMode", PlayerPreferences.beatBerlinNightMode);
                
                WriteBool("BeatBerlinEliteMode", PlayerPreferences.beatBerlinEliteMode);
                
                WriteBool("BeatAtlantisHordeMode", PlayerPreferences.beatAtlantisHordeMode);
                
                WriteBool("BeatAtlantisNightMode", PlayerPreferences.beatAtlantisNightMode);
                
                WriteBool("BeatAtlantisEliteMode", PlayerPreferences.beatAtlantisEliteMode);
                
                WriteBool("BeatArea51HordeMode", PlayerPreferences.beatArea51HordeMode);
                
                WriteBool("BeatArea51NightMode", PlayerPreferences.beatArea51NightMode);
                
                WriteBool("BeatArea51EliteMode", PlayerPreferences.beatArea51EliteMode);
                
                WriteInt("CurrentLevel", PlayerPreferences.currentLevel);
                
                WriteInt("CompletedLevel", PlayerPreferences.completedLevel);
                
                // These are the currently selected mode flags, kept apart from the Beat flags and
                // saved under keys ending in Active.
                WriteBool("HordeModeActive", PlayerPreferences.hordeMode);

                WriteBool("NightModeActive", PlayerPreferences.nightMode);

                WriteBool("EliteModeActive", PlayerPreferences.eliteMode);

                // Best times are floats, so they take the invariant-culture path on both export
                // and import.
                WriteFloat("BestTimeParis", PlayerPreferences.bestTimeParis);

                WriteFloat("BestTimeBerlin", PlayerPreferences.bestTimeBerlin);

                WriteFloat("BestTimeAtlantis", PlayerPreferences.bestTimeAtlantis);

                WriteFloat("BestTimeArea51", PlayerPreferences.bestTimeArea51);
                
                WriteBool("IsResearchUnlocked", PlayerPreferences.isResearchUnlocked);

                WriteBool("HasVisitedResearchFacility", PlayerPreferences.hasVisitedResearchFacility);
                
                WriteBool("AreGamemodesUnlocked", PlayerPreferences.areGamemodesUnlocked);

                WriteBool("HasVisitedGamemodeUnlock", PlayerPreferences.hasVisitedGamemodeUnlock);
                
                WriteInt("CurrentAgent", PlayerPreferences.currentAgent);

                WriteBool("IsAgentUnlockedEngineer", PlayerPreferences.isAgentUnlockedEngineer);

                WriteBool("IsAgentUnlockedGunner", PlayerPreferences.isAgentUnlockedGunner);
                
                WriteBool("IsAgentUnlockedSniper", PlayerPreferences.isAgentUnlockedSniper);

                WriteBool("IsAgentUnlockedSoldier", PlayerPreferences.isAgentUnlockedSoldier);
                
                // The key and the field name differ here: the value of isAgentUnlockedGunfighter
                // is saved under IsAgentUnlockedSpecialist, and import writes it back under that
                // key.
                WriteBool("IsAgentUnlockedSpecialist", PlayerPreferences.isAgentUnlockedGunfighter);
                
                WriteBool("IsAgentUnlockedMechanic", PlayerPreferences.isAgentUnlockedMechanic);
                
                WriteBool("IsAgentUnlockedTechnician", PlayerPreferences.isAgentUnlockedTechnician);
                
                WriteBool("IsAgentUnlockedCommander", PlayerPreferences.isAgentUnlockedCommander);
                
                WriteBool("IsAgentUnlockedArtillery", PlayerPreferences.isAgentUnlockedArtillery);
                
                WriteBool("IsAgentUnlockedGuard", PlayerPreferences.isAgentUnlockedGuard);

                WriteBool("IsWeaponUnlockedMissileRain", PlayerPreferences.isWeaponUnlockedMissileRain);
	                
                // Same pattern: isWeaponUnlockedCyberBurst is saved under the key
                // IsWeaponUnlockedTechBurst.
                WriteBool("IsWeaponUnlockedTechBurst", PlayerPreferences.isWeaponUnlockedCyberBurst);

                WriteBool("IsWeaponUnlockedPhotonBlaster", PlayerPreferences.isWeaponUnlockedPhotonBlaster);
                
                WriteBool("IsModuleUnlockedAOE", PlayerPreferences.isModuleUnlockedAOE);

                WriteBool("IsModuleUnlockedPickupRange", PlayerPreferences.isModuleUnlockedPickupRange);

                WriteBool("IsModuleUnlockedXpMultiplier", PlayerPreferences.isModuleUnlockedXpMultiplier);
                
                WriteBool("IsModuleUnlockedCurrencyMultiplier", PlayerPreferences.isModuleUnlockedCurrencyMultiplier);

                WriteBool("IsModuleUnlockedRegeneration", PlayerPreferences.isModuleUnlockedRegeneration);
                
                WriteBool("IsModuleUnlockedCritChance", PlayerPreferences.isModuleUnlockedCritChance);

                WriteBool("IsModuleUnlockedGetHitChance", PlayerPreferences.isModuleUnlockedGetHitChance);

                WriteBool("IsModuleUnlockedKnockback", PlayerPreferences.isModuleUnlockedKnockback);
                
                // Augment unlock flags, one per augment; some share names with the weapon and
                // module flags above but are stored under their own IsAug keys.
                WriteBool("IsAugUnlockedGatlingGun", PlayerPreferences.isAugUnlockedGatlingGun);

                WriteBool("IsAugUnlockedRazorBlade", PlayerPreferences.isAugUnlockedRazorBlade);
                
                WriteBool("IsAugUnlockedLightningGauntlet", PlayerPreferences.isAugUnlockedLightningGauntlet);
                
                WriteBool("IsAugUnlockedIonBarrier", PlayerPreferences.isAugUnlockedIonBarrier);
                
                WriteBool("IsAugUnlockedLaserOrb", PlayerPreferences.isAugUnlockedLaserOrb);

                WriteBool("IsAugUnlockedPlasmaCannon", PlayerPreferences.isAugUnlockedPlasmaCannon);

                WriteBool("IsAugUnlockedCyberBurst", PlayerPreferences.isAugUnlockedCyberBurst);
                
                WriteBool("IsAugUnlockedSatelliteBomb", PlayerPreferences.isAugUnlockedSatelliteBomb);

                WriteBool("IsAugUnlockedMissileRain", PlayerPreferences.isAugUnlockedMissileRain);
                
                WriteBool("IsAugUnlockedPhotonBlaster", PlayerPreferences.isAugUnlockedPhotonBlaster);
                
                WriteBool("IsAugUnlockedMaxHealth", PlayerPreferences.isAugUnlockedMaxHealth);

                WriteBool("IsAugUnlockedRegeneration", PlayerPreferences.isAugUnlockedRegeneration);

                WriteBool("IsAugUnlockedDamage", PlayerPreferences.isAugUnlockedDamage);

                WriteBool("IsAugUnlockedDmgReduction", PlayerPreferences.isAugUnlockedDmgReduction);

                WriteBool("IsAugUnlockedCooldown", PlayerPreferences.isAugUnlockedCooldown);

                WriteBool("IsAugUnlockedProjectileSpeed", PlayerPreferences.isAugUnlockedProjectileSpeed);

                WriteBool("IsAugUnlockedDuration", PlayerPreferences.isAugUnlockedDuration);

                WriteBool("IsAugUnlockedAOE", PlayerPreferences.isAugUnlockedAOE);

                WriteBool("IsAugUnlockedPickupRange", PlayerPreferences.isAugUnlockedPickupRange);

                WriteBool("IsAugUnlockedMoveSpeed", PlayerPreferences.isAugUnlockedMoveSpeed);

                WriteBool("IsAugUnlockedCritChance", PlayerPreferences.isAugUnlockedCritChance);

                WriteBool("IsAugUnlockedXpMultiplier", PlayerPreferences.isAugUnlockedXpMultiplier);

                WriteBool("IsAugUnlockedCurrencyMultiplier", PlayerPreferences.isAugUnlockedCurrencyMultiplier);

                WriteBool("IsAugUnlockedGetHitChance", PlayerPreferences.isAugUnlockedGetHitChance);

                WriteBool("IsAugUnlockedKnockback", PlayerPreferences.isAugUnlockedKnockback);

                WriteInt("CurrentUltimate", PlayerPreferences.currentUltimate);

                // Ultimate unlock keys drop the IsUltimateUnlocked prefix of their fields, and the
                // barrage key also drops Fire.
                WriteBool("UltimateOverdrive", PlayerPreferences.isUltimateUnlockedOverdrive);

                WriteBool("UltimateBarrage", PlayerPreferences.isUltimateUnlockedBarrageFire);

                WriteBool("UltimateFlameGrenade", PlayerPreferences.isUltimateUnlockedFlameGrenade);

                // Skill levels are ints, one per skill; note that the key SkillLevelAOE stores
                // skillLevelAreaOfEffect.
                WriteInt("SkillLevelMaxHealth", PlayerPreferences.skillLevelMaxHealth);

                WriteInt("SkillLevelRegeneration", PlayerPreferences.skillLevelRegeneration);

                WriteInt("SkillLevelDamage", PlayerPreferences.skillLevelDamage);

                WriteInt("SkillLevelDmgReduction", PlayerPreferences.skillLevelDmgReduction);

                WriteInt("SkillLevelCooldown", PlayerPreferences.skillLevelCooldown);

                WriteInt("SkillLevelProjectileSpeed", PlayerPreferences.skillLevelProjectileSpeed);

                WriteInt("SkillLevelDuration", PlayerPreferences.skillLevelDuration);

                WriteInt("SkillLevelAOE", PlayerPreferences.skillLevelAreaOfEffect);

                WriteInt("SkillLevelPickupRange", PlayerPreferences.skillLevelPickupRange);

                WriteInt("SkillLevelMoveSpeed", PlayerPreferences.skillLevelMoveSpeed);

                WriteInt("SkillLevelCritChance", PlayerPreferences.skillLevelCritChance);

                WriteInt("SkillLevelCritMultiplier", PlayerPreferences.skillLevelCritMultiplier);

                WriteInt("SkillLevelXpMultiplier", PlayerPreferences.skillLevelXpMultiplier);

                WriteInt("SkillLevelCurrencyMultiplier", PlayerPreferences.skillLevelCurrencyMultiplier);

                WriteInt("SkillLevelGetHitChance", PlayerPreferences.skillLevelGetHitChance);

                WriteInt("SkillLevelKnockback", PlayerPreferences.skillLevelKnockback);

                WriteInt("SkillLevelProjectiles", PlayerPreferences.skillLevelProjectiles);

                WriteInt("SkillLevelAbilitySlots", PlayerPreferences.skillLevelAbilitySlots);

                WriteInt("SkillLevelEnemyOneHitChance", PlayerPreferences.skillLevelEnemyOneHitChance);

                WriteInt("SkillLevelEnemySpeedReduction", PlayerPreferences.skillLevelEnemySpeedReduction);

                WriteInt("SkillLevelExtraDraftOptionChance", PlayerPreferences.skillLevelExtraDraftOptionChance);
                
                WriteInt("SkillLevelHealthPackDropChance", PlayerPreferences.skillLevelHealthPackDropChance);
                
                WriteInt("SkillLevelRedraft", PlayerPreferences.skillLevelRedraft);
                
                WriteInt("SkillLevelRevive", PlayerPreferences.skillLevelRevive);

                // Unlock flags for the six skills whose levels close the list above.
                WriteBool("IsSkillUnlockedEnemyOneHitChance", PlayerPreferences.isSkillUnlockedEnemyOneHitChance);

                WriteBool("IsSkillUnlockedEnemySpeedReduction", PlayerPreferences.isSkillUnlockedEnemySpeedReduction);

                WriteBool("IsSkillUnlockedExtraDraftOptionChance", PlayerPreferences.isSkillUnlockedExtraDraftOptionChance);
                
                WriteBool("IsSkillUnlockedHealthPackDropChance", PlayerPreferences.isSkillUnlockedHealthPackDropChance);
                
                WriteBool("IsSkillUnlockedRedraft", PlayerPreferences.isSkillUnlockedRedraft);
                
                WriteBool("IsSkillUnlockedRevive", PlayerPreferences.isSkillUnlockedRevive);

                // Objective entries use each objective's name as the key with no prefix, so their
                // number and keys follow PlayerPreferences.objectiveNames rather than this fixed
                // list.
                foreach (var name in PlayerPreferences.objectiveNames)
                    WriteInt(name, PlayerPreferences.objectives[name]);
                
                // One flag per known assignment, true when it is in submittedAssignments; the
                // Submitted_ prefix keeps these keys apart from the objective names written above.
                foreach (var name in PlayerPreferences.assignmentNames)
                    WriteBool($"Submitted_{name}", PlayerPreferences.submittedAssignments.Contains(name));

                // Exactly three slots are always written, padded with empty strings: with one
                // active assignment "A", the file gets ActiveAssignment1=A and empty values for
                // slots 2 and 3. Active assignments past the third are not written.
                for (var i = 0; i < 3; i++)
                    WriteString($"ActiveAssignment{i + 1}", i < PlayerPreferences.activeAssignments.Count ? PlayerPreferences.activeAssignments[i] : "");
            }
        }
        #endregion
    }
}
