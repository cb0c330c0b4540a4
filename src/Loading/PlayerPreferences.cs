/*
 * Keeps the player's settings, progress, unlocks and skill levels in public static fields and
 * copies them to and from Unity's PlayerPrefs store. Save writes each field under a fixed string
 * key, then writes the objective counters and assignment states through the objectiveNames and
 * assignmentNames tables, then flushes the store to disk. Load reads the same keys back, using a
 * per-key default when a key is absent, and builds new objective and assignment collections. Load
 * has to run before Save, because Save reads the objectives dictionary and both assignment lists,
 * which stay null until Load creates them. Clear wipes the whole store but leaves the static
 * fields as they are.
 */
namespace Core.Loading
{
    using UnityEngine;
    using System.Collections.Generic;

    /// <summary>
    /// Static holder, so there is one shared copy of the data for the whole process; any code that
    /// writes a field changes what the next Save stores.
    /// </summary>
    public static class PlayerPreferences
    {
        private static bool isLoaded = false;
        /// <summary>
        /// The fields are plain values filled by Load; changing one does nothing to storage until
        /// Save runs, and Load overwrites it with the stored value or a default.
        /// </summary>
        public static bool acceptedTOS;
        public static bool hasPlayedAtLeastOnce;
        public static string lastPlayedVersion;
        public static float sfxVolume;
        public static float bgmVolume;
        public static bool fullscreen;
        /// <summary>
        /// Stored as an int key; when the key is absent Load sets -1 rather than 0, so an unset
        /// language differs from a stored index of 0.
        /// </summary>
        public static int language;
        public static bool visibleJoystick;
        public static bool damageNumbers;
        public static bool performanceMode;
        /// <summary>
        /// Kept under the storage key "Coins", not a key named after the field; renaming that key
        /// would make existing saves load as 0.
        /// </summary>
        public static int currency;
        public static int totalSpentOnPassiveSkills;
        public static bool beatParisHordeMode;
        public static bool beatParisNightMode;
        public static bool beatParisEliteMode;
        public static bool beatBerlinHordeMode;
        public static bool beatBerlinNightMode;
        public static bool beatBerlinEliteMode;
        public static bool beatAtlantisHordeMode;
        public static bool beatAtlantisNightMode;
        public static bool beatAtlantisEliteMode;
        public static bool beatArea51HordeMode;
        public static bool beatArea51NightMode;
        public static bool beatArea51EliteMode;
        public static int completedLevel;
        public static int currentLevel;
        /// <summary>
        /// The three mode flags are stored under "HordeModeActive", "NightModeActive" and
        /// "EliteModeActive", apart from the per-city beat flags above.
        /// </summary>
        public static bool hordeMode;
        public static bool nightMode;
        public static bool eliteMode;
        public static float bestTimeParis;
        public static float bestTimeBerlin;
        public static float bestTimeAtlantis;
        public static float bestTimeArea51;
        public static float bestTimeWashingtonDc;
        public static float bestTimeMadrid;
        public static bool isResearchUnlocked;
        public static bool hasVisitedResearchFacility;
        public static bool areGamemodesUnlocked;
        public static bool hasVisitedGamemodeUnlock;
        public static int currentAgent;
        public static bool isAgentUnlockedEngineer;
        public static bool isAgentUnlockedGunner;
        public static bool isAgentUnlockedSniper;
        public static bool isAgentUnlockedSoldier;
        /// <summary>
        /// Persisted under the key "IsAgentUnlockedSpecialist"; Save and Load must both keep that
        /// exact string for existing saves to keep this flag.
        /// </summary>
        public static bool isAgentUnlockedGunfighter;
        public static bool isAgentUnlockedMechanic;
        public static bool isAgentUnlockedTechnician;
        public static bool isAgentUnlockedCommander;
        public static bool isAgentUnlockedArtillery;
        public static bool isAgentUnlockedGuard;
        public static bool isWeaponUnlockedMissileRain;
        /// <summary>
        /// Persisted under the key "IsWeaponUnlockedTechBurst", while the matching augmentation
        /// flag uses "IsAugUnlockedCyberBurst"; both key strings must stay as they are.
        /// </summary>
        public static bool isWeaponUnlockedCyberBurst;
        public static bool isWeaponUnlockedPhotonBlaster;
        public static bool isModuleUnlockedAOE;
        public static bool isModuleUnlockedPickupRange;
        public static bool isModuleUnlockedXpMultiplier;
        public static bool isModuleUnlockedCurrencyMultiplier;
        public static bool isModuleUnlockedRegeneration;
        public static bool isModuleUnlockedCritChance;
        public static bool isModuleUnlockedGetHitChance;
        public static bool isModuleUnlockedKnockback;
        public static bool isAugUnlockedGatlingGun;
        public static bool isAugUnlockedRazorBlade;
        public static bool isAugUnlockedIonBarrier;
        public static bool isAugUnlockedPlasmaCannon;
        public static bool isAugUnlockedCyberBurst;
        public static bool isAugUnlockedSatelliteBomb;
        public static bool isAugUnlockedPhotonBlaster;
        public static bool isAugUnlockedLightningGauntlet;
        public static bool isAugUnlockedLaserOrb;
        public static bool isAugUnlockedMissileRain;
        public static bool isAugUnlockedProjectileSpeed;
        public static bool isAugUnlockedPickupRange;
        public static bool isAugUnlockedXpMultiplier;
        public static bool isAugUnlockedRegeneration;
        public static bool isAugUnlockedKnockback;
        public static bool isAugUnlockedMaxHealth;
        public static bool isAugUnlockedCooldown;
        public static bool isAugUnlockedMoveSpeed;
        public static bool isAugUnlockedCurrencyMultiplier;
        public static bool isAugUnlockedDamage;
        public static bool isAugUnlockedDmgReduction;
        public static bool isAugUnlockedDuration;
        public static bool isAugUnlockedGetHitChance;
        public static bool isAugUnlockedCritChance;
        public static bool isAugUnlockedAOE;
        /// <summary>
        /// Selected ultimate index, stored as an int that defaults to 0 on Load.
        /// </summary>
        public static int currentUltimate;
        /// <summary>
        /// The ultimate unlock flags use the short keys "UltimateOverdrive", "UltimateBarrage" and
        /// "UltimateFlameGrenade" rather than the "IsUltimateUnlocked" form.
        /// </summary>
        public static bool isUltimateUnlockedOverdrive;
        public static bool isUltimateUnlockedBarrageFire;
        public static bool isUltimateUnlockedFlameGrenade;
        /// <summary>
        /// Skill levels are plain ints with a default of 0; SkillLevelAreaOfEffect is stored under
        /// the shorter key "SkillLevelAOE".
        /// </summary>
        public static int skillLevelMaxHealth;
        public static int skillLevelRegeneration;
        public static int skillLevelDamage;
        public static int skillLevelDmgReduction;
        public static int skillLevelCooldown;
        public static int skillLevelProjectileSpeed;
        public static int skillLevelDuration;
        public static int skillLevelAreaOfEffect;
        public static int skillLevelPickupRange;
        public static int skillLevelMoveSpeed;
        public static int skillLevelCritChance;
        public static int skillLevelCritMultiplier;
        public static int skillLevelXpMultiplier;
        public static int skillLevelCurrencyMultiplier;
        public static int skillLevelGetHitChance;
        public static int skillLevelKnockback;
        public static int skillLevelProjectiles;
        public static int skillLevelAbilitySlots;
        public static int skillLevelEnemyOneHitChance;
        public static int skillLevelEnemySpeedReduction;
        public static int skillLevelExtraDraftOptionChance;
        public static int skillLevelHealthPackDropChance;
        public static int skillLevelRedraft;
        public static int skillLevelRevive;
        /// <summary>
        /// Unlock flags for the skills that have a level field above; each is stored as a separate
        /// bool key, so the level and the unlock state are saved apart.
        /// </summary>
        public static bool isSkillUnlockedEnemyOneHitChance;
        public static bool isSkillUnlockedEnemySpeedReduction;
        public static bool isSkillUnlockedExtraDraftOptionChance;
        public static bool isSkillUnlockedHealthPackDropChance;
        public static bool isSkillUnlockedRedraft;
        public static bool isSkillUnlockedRevive;
        /// <summary>
        /// Names of up to three active assignments in slot order; null until Load runs, and Save
        /// stores only the first three entries.
        /// </summary>
        public static List<string> activeAssignments;
        /// <summary>
        /// Counter for each name in objectiveNames, stored as an int under the bare objective name;
        /// null until Load fills it with one entry per name.
        /// </summary>
        public static Dictionary<string, int> objectives;
        /// <summary>
        /// Names of submitted assignments; Save checks only the names in assignmentNames, so any
        /// other string in this list is not stored.
        /// </summary>
        public static List<string> submittedAssignments;

        /// <summary>
        /// Writes every field to PlayerPrefs and then flushes; it needs objectives,
        /// submittedAssignments and activeAssignments to be non-null, which a prior Load ensures.
        /// </summary>
        public static void Save()
        {
            // Local helper run last in Save; it stores objective counters, submission flags and
            // the three active slots from the shared collections.
            void SaveAssignments()
            {
                // Indexes objectives by each name in the table, so the dictionary must hold every
                // one of them, as Load guarantees; a missing name makes the indexer throw
                // KeyNotFoundException.
                foreach (string objectiveName in objectiveNames)
                {
                    SetInt(objectiveName, objectives[objectiveName]);
                }
                // Each assignment becomes one bool key "Submitted_<name>", true when the list
                // contains it; an unsubmitted assignment is written as 0 instead of being left
                // out, so a stale 1 is overwritten.
                foreach (string assignmentName in assignmentNames)
                {
                    SetBool($"Submitted_{assignmentName}", submittedAssignments.Contains(assignmentName));
                }
                // Always writes three slots and fills unused ones with an empty string, so a
                // shorter list clears old names. Example: ["A","B"] writes "A", "B", "" and Load
                // rebuilds ["A","B"]; a fourth entry would not be stored.
                for (int i = 0; i < 3; i++)
                {
                    SetString($"ActiveAssignment{i + 1}", i < activeAssignments.Count ? activeAssignments[i] : "");
                }
            }

            // PlayerPrefs has no bool type, so bools are kept as ints; GetBool reads them back the
            // same way.
            void SetBool(string key, bool value)
            {
                // Convert.ToInt32 turns true into 1 and false into 0.
                PlayerPrefs.SetInt(key, System.Convert.ToInt32(value));
            }
            
            // The key strings here must match the ones in Load exactly; a key that differs between
            // the two would save to one place and load a default from another.
            SetBool("AcceptedTOS", acceptedTOS);
            SetBool("HasPlayedAtLeastOnce", hasPlayedAtLeastOnce);
            SetString("LastPlayedVersion", lastPlayedVersion);
            SetFloat("SFXVolume", sfxVolume);
            SetFloat("BGMVolume", bgmVolume);
            SetBool("Fullscreen", fullscreen);
            SetInt("Language", language);
            SetBool("VisibleJoystick", visibleJoystick);
            SetBool("DamageNumbers", damageNumbers);
            SetBool("PerformanceMode", performanceMode);
            SetInt("Coins", currency);
            SetInt("TotalCoinsSpentOnPassiveSkills", totalSpentOnPassiveSkills);
            SetBool("BeatParisHordeMode", beatParisHordeMode);
            SetBool("BeatParisNightMode", beatParisNightMode);
            SetBool("BeatParisEliteMode", beatParisEliteMode);
            SetBool("BeatBerlinHordeMode", beatBerlinHordeMode);
            SetBool("BeatBerlinNightMode", beatBerlinNightMode);
            SetBool("BeatBerlinEliteMode", beatBerlinEliteMode);
            SetBool("BeatAtlantisHordeMode", beatAtlantisHordeMode);
            SetBool("BeatAtlantisNightMode", beatAtlantisNightMode);
            SetBool("BeatAtlantisEliteMode", beatAtlantisEliteMode);
            SetBool("BeatArea51HordeMode", beatArea51HordeMode);
            SetBool("BeatArea51NightMode", beatArea51NightMode);
            SetBool("BeatArea51EliteMode", beatArea51EliteMode);
            SetInt("CurrentLevel", currentLevel);
            SetInt("CompletedLevel", completedLevel);
            SetBool("HordeModeActive", hordeMode);
            SetBool("NightModeActive", nightMode);
            SetBool("EliteModeActive", eliteMode);
            SetFloat("BestTimeParis", bestTimeParis);
            SetFloat("BestTimeBerlin", bestTimeBerlin);
            SetFloat("BestTimeAtlantis", bestTimeAtlantis);
            SetFloat("BestTimeArea51", bestTimeArea51);
            SetBool("IsResearchUnlocked", isResearchUnlocked);
            SetBool("HasVisitedResearchFacility", hasVisitedResearchFacility);
            SetBool("AreGamemodesUnlocked", areGamemodesUnlocked);
            SetBool("HasVisitedGamemodeUnlock", hasVisitedGamemodeUnlock);
            SetInt("CurrentAgent", currentAgent);
            SetBool("IsAgentUnlockedEngineer", isAgentUnlockedEngineer);
            SetBool("IsAgentUnlockedGunner", isAgentUnlockedGunner);
            SetBool("IsAgentUnlockedSniper", isAgentUnlockedSniper);
            SetBool("IsAgentUnlockedSoldier", isAgentUnlockedSoldier);
            // Gunfighter field written under the Specialist key, mirroring Load.
            SetBool("IsAgentUnlockedSpecialist", isAgentUnlockedGunfighter);
            SetBool("IsAgentUnlockedMechanic", isAgentUnlockedMechanic);
            SetBool("IsAgentUnlockedTechnician", isAgentUnlockedTechnician);
            SetBool("IsAgentUnlockedCommander", isAgentUnlockedCommander);
            SetBool("IsAgentUnlockedArtillery", isAgentUnlockedArtillery);
            SetBool("IsAgentUnlockedGuard", isAgentUnlockedGuard);
            SetBool("IsWeaponUnlockedMissileRain", isWeaponUnlockedMissileRain);
            // CyberBurst weapon field written under the TechBurst key, mirroring Load.
            SetBool("IsWeaponUnlockedTechBurst", isWeaponUnlockedCyberBurst);
            SetBool("IsWeaponUnlockedPhotonBlaster", isWeaponUnlockedPhotonBlaster);
            SetBool("IsModuleUnlockedAOE", isModuleUnlockedAOE);
            SetBool("IsModuleUnlockedPickupRange", isModuleUnlockedPickupRange);
            SetBool("IsModuleUnlockedXpMultiplier", isModuleUnlockedXpMultiplier);
            SetBool("IsModuleUnlockedCurrencyMultiplier", isModuleUnlockedCurrencyMultiplier);
            SetBool("IsModuleUnlockedRegeneration", isModuleUnlockedRegeneration);
            SetBool("IsModuleUnlockedCritChance", isModuleUnlockedCritChance);
            SetBool("IsModuleUnlockedGetHitChance", isModuleUnlockedGetHitChance);
            SetBool("IsModuleUnlockedKnockback", isModuleUnlockedKnockback);
            SetBool("IsAugUnlockedGatlingGun", isAugUnlockedGatlingGun);
            SetBool("IsAugUnlockedRazorBlade", isAugUnlockedRazorBlade);
            SetBool("IsAugUnlockedLightningGauntlet", isAugUnlockedLightningGauntlet);
            SetBool("IsAugUnlockedIonBarrier", isAugUnlockedIonBarrier);
            SetBool("IsAugUnlockedLaserOrb", isAugUnlockedLaserOrb);
            SetBool("IsAugUnlockedPlasmaCannon", isAugUnlockedPlasmaCannon);
            SetBool("IsAugUnlockedCyberBurst", isAugUnlockedCyberBurst);
            SetBool("IsAugUnlockedSatelliteBomb", isAugUnlockedSatelliteBomb);
            SetBool("IsAugUnlockedMissileRain", isAugUnlockedMissileRain);
            SetBool("IsAugUnlockedPhotonBlaster", isAugUnlockedPhotonBlaster);
            SetBool("IsAugUnlockedMaxHealth", isAugUnlockedMaxHealth);
            SetBool("IsAugUnlockedRegeneration", isAugUnlockedRegeneration);
            SetBool("IsAugUnlockedDamage", isAugUnlockedDamage);
            SetBool("IsAugUnlockedDmgReduction", isAugUnlockedDmgReduction);
            SetBool("IsAugUnlockedCooldown", isAugUnlockedCooldown);
            SetBool("IsAugUnlockedProjectileSpeed", isAugUnlockedProjectileSpeed);
            SetBool("IsAugUnlockedDuration", isAugUnlockedDuration);
            SetBool("IsAugUnlockedAOE", isAugUnlockedAOE);            
            SetBool("IsAugUnlockedPickupRange", isAugUnlockedPickupRange);
            SetBool("IsAugUnlockedMoveSpeed", isAugUnlockedMoveSpeed);
            SetBool("IsAugUnlockedCritChance", isAugUnlockedCritChance);
            SetBool("IsAugUnlockedXpMultiplier", isAugUnlockedXpMultiplier);
            SetBool("IsAugUnlockedCurrencyMultiplier", isAugUnlockedCurrencyMultiplier);
            SetBool("IsAugUnlockedGetHitChance", isAugUnlockedGetHitChance);
            SetBool("IsAugUnlockedKnockback", isAugUnlockedKnockback);
            SetInt("CurrentUltimate", currentUltimate);
            SetBool("UltimateOverdrive", isUltimateUnlockedOverdrive);
            SetBool("UltimateBarrage", isUltimateUnlockedBarrageFire);
            SetBool("UltimateFlameGrenade", isUltimateUnlockedFlameGrenade);
            SetInt("SkillLevelMaxHealth", skillLevelMaxHealth);
            SetInt("SkillLevelRegeneration", skillLevelRegeneration);
            SetInt("SkillLevelDamage", skillLevelDamage);
            SetInt("SkillLevelDmgReduction", skillLevelDmgReduction);
            SetInt("SkillLevelCooldown", skillLevelCooldown);
            SetInt("SkillLevelProjectileSpeed", skillLevelProjectileSpeed);
            SetInt("SkillLevelDuration", skillLevelDuration);
            // Written as "SkillLevelAOE", the same key Load reads into skillLevelAreaOfEffect.
            SetInt("SkillLevelAOE", skillLevelAreaOfEffect);
            SetInt("SkillLevelPickupRange", skillLevelPickupRange);
            SetInt("SkillLevelMoveSpeed", skillLevelMoveSpeed);
            SetInt("SkillLevelCritChance", skillLevelCritChance);
            SetInt("SkillLevelCritMultiplier", skillLevelCritMultiplier);
            SetInt("SkillLevelXpMultiplier", skillLevelXpMultiplier);
            SetInt("SkillLevelCurrencyMultiplier", skillLevelCurrencyMultiplier);
            SetInt("SkillLevelGetHitChance", skillLevelGetHitChance);
            SetInt("SkillLevelKnockback", skillLevelKnockback);
            SetInt("SkillLevelProjectiles", skillLevelProjectiles);
            SetInt("SkillLevelAbilitySlots", skillLevelAbilitySlots);
            SetInt("SkillLevelEnemyOneHitChance", skillLevelEnemyOneHitChance);
            SetInt("SkillLevelEnemySpeedReduction", skillLevelEnemySpeedReduction);            
            SetInt("SkillLevelExtraDraftOptionChance", skillLevelExtraDraftOptionChance);
            SetInt("SkillLevelHealthPackDropChance", skillLevelHealthPackDropChance);
            SetInt("SkillLevelRedraft", skillLevelRedraft);
            SetInt("SkillLevelRevive", skillLevelRevive);
            SetBool("IsSkillUnlockedEnemyOneHitChance", isSkillUnlockedEnemyOneHitChance);
            SetBool("IsSkillUnlockedEnemySpeedReduction", isSkillUnlockedEnemySpeedReduction);            
            SetBool("IsSkillUnlockedExtraDraftOptionChance", isSkillUnlockedExtraDraftOptionChance);
            SetBool("IsSkillUnlockedHealthPackDropChance", isSkillUnlockedHealthPackDropChance);
            SetBool("IsSkillUnlockedRedraft", isSkillUnlockedRedraft);
            SetBool("IsSkillUnlockedRevive", isSkillUnlockedRevive);
            // Runs after the scalar fields and before the flush, so the assignment keys are
            // included in the same disk write.
            SaveAssignments();
            // Writes the pending values to disk now; Unity otherwise writes PlayerPrefs on a
            // normal quit, so a crash before then could lose the changes.
            PlayerPrefs.Save();
        }

        /// <summary>
        /// Fills every field from PlayerPrefs, using the given default for each absent key, and
        /// creates the objective and assignment collections; safe to call on an empty store, which
        /// yields the defaults.
        /// </summary>
        public static void Load()
        {
            // Local helper run last in Load; it replaces objectives, submittedAssignments and
            // activeAssignments with new instances, so references taken before the call still
            // point at the old collections.
            void LoadAssignments()
            {
                // Rebuilt from scratch, so names removed from objectiveNames drop out and new
                // names appear with the default 0.
                objectives = new Dictionary<string, int>();
                foreach (string objectiveName in objectiveNames)
                {
                    // Starts at 0 and is overwritten by GetInt, which stores 0 when the key is
                    // absent.
                    int objectiveValue = 0;
                    GetInt(objectiveName, ref objectiveValue, 0);
                    // Add throws on a repeated key, so each string in objectiveNames must be
                    // unique.
                    objectives.Add(objectiveName, objectiveValue);
                }
                // Only names whose stored flag is true are added, so the list holds just the
                // submitted assignments in table order.
                submittedAssignments = new List<string>();
                foreach (string assignmentName in assignmentNames)
                {
                    bool isSubmitted = false;
                    GetBool($"Submitted_{assignmentName}", ref isSubmitted, false);
                    if (isSubmitted)
                    {
                        submittedAssignments.Add(assignmentName);
                    }
                }
                // Locals start empty and are overwritten by GetString; an absent slot key yields
                // the empty string.
                string assignment1Name = "";
                string assignment2Name = "";
                string assignment3Name = "";
                GetString("ActiveAssignment1", ref assignment1Name, "");
                GetString("ActiveAssignment2", ref assignment2Name, "");
                GetString("ActiveAssignment3", ref assignment3Name, "");
                activeAssignments = new List<string>();
                // Empty or absent slots are skipped, so the list is compacted. Example: stored
                // slots "", "B", "" load as ["B"], and the next Save moves "B" into slot 1.
                if (!string.IsNullOrEmpty(assignment1Name))
                {
                    activeAssignments.Add(assignment1Name);
                }
                if (!string.IsNullOrEmpty(assignment2Name))
                {
                    activeAssignments.Add(assignment2Name);
                }
                if (!string.IsNullOrEmpty(assignment3Name))
                {
                    activeAssignments.Add(assignment3Name);
                }
            }

            // Defaults here set the first-run state: most flags are false and most numbers 0, with
            // the exceptions noted below.
            GetBool("AcceptedTOS", ref acceptedTOS, false);
            GetBool("HasPlayedAtLeastOnce", ref hasPlayedAtLeastOnce, false);
            GetString("LastPlayedVersion", ref lastPlayedVersion, "");
            GetFloat("SFXVolume", ref sfxVolume, 0f);
            GetFloat("BGMVolume", ref bgmVolume, 0f);
            // Fullscreen defaults to true when the key has never been written.
            GetBool("Fullscreen", ref fullscreen, true);
            // A missing language key gives -1, not 0.
            GetInt("Language", ref language, -1);
            GetBool("VisibleJoystick", ref visibleJoystick, false);
            GetBool("DamageNumbers", ref damageNumbers, false);
            GetBool("PerformanceMode", ref performanceMode, false);
            GetInt("Coins", ref currency, 0);
            GetInt("TotalCoinsSpentOnPassiveSkills", ref totalSpentOnPassiveSkills, 0);
            GetBool("BeatParisHordeMode", ref beatParisHordeMode, false);
            GetBool("BeatParisNightMode", ref beatParisNightMode, false);
            GetBool("BeatParisEliteMode", ref beatParisEliteMode, false);
            GetBool("BeatBerlinHordeMode", ref beatBerlinHordeMode, false);
            GetBool("BeatBerlinNightMode", ref beatBerlinNightMode, false);
            GetBool("BeatBerlinEliteMode", ref beatBerlinEliteMode, false);
            GetBool("BeatAtlantisHordeMode", ref beatAtlantisHordeMode, false);
            GetBool("BeatAtlantisNightMode", ref beatAtlantisNightMode, false);
            GetBool("BeatAtlantisEliteMode", ref beatAtlantisEliteMode, false);
            GetBool("BeatArea51HordeMode", ref beatArea51HordeMode, false);
            GetBool("BeatArea51NightMode", ref beatArea51NightMode, false);
            GetBool("BeatArea51EliteMode", ref beatArea51EliteMode, false);
            GetInt("CompletedLevel", ref completedLevel, 0);
            GetInt("CurrentLevel", ref currentLevel, 0);
            GetBool("HordeModeActive", ref hordeMode, false);
            GetBool("NightModeActive", ref nightMode, false);
            GetBool("EliteModeActive", ref eliteMode, false);
            GetFloat("BestTimeParis", ref bestTimeParis, 0f);
            GetFloat("BestTimeBerlin", ref bestTimeBerlin, 0f);
            GetFloat("BestTimeAtlantis", ref bestTimeAtlantis, 0f);
            GetFloat("BestTimeArea51", ref bestTimeArea51, 0f);
            GetBool("IsResearchUnlocked", ref isResearchUnlocked, false);
            GetBool("HasVisitedResearchFacility", ref hasVisitedResearchFacility, false);
            GetBool("AreGamemodesUnlocked", ref areGamemodesUnlocked, false);
            GetBool("HasVisitedGamemodeUnlock", ref hasVisitedGamemodeUnlock, false);
            GetInt("CurrentAgent", ref currentAgent, 0);
            GetBool("IsAgentUnlockedEngineer", ref isAgentUnlockedEngineer, false);
            GetBool("IsAgentUnlockedGunner", ref isAgentUnlockedGunner, false);
            GetBool("IsAgentUnlockedSniper", ref isAgentUnlockedSniper, false);
            // The Soldier agent is the one agent whose unlock flag defaults to true, so a new
            // store starts with it available.
            GetBool("IsAgentUnlockedSoldier", ref isAgentUnlockedSoldier, true);
            // Reads the Gunfighter field from the Specialist key written by Save.
            GetBool("IsAgentUnlockedSpecialist", ref isAgentUnlockedGunfighter, false);
            GetBool("IsAgentUnlockedMechanic", ref isAgentUnlockedMechanic, false);
            GetBool("IsAgentUnlockedTechnician", ref isAgentUnlockedTechnician, false);
            GetBool("IsAgentUnlockedCommander", ref isAgentUnlockedCommander, false);
            GetBool("IsAgentUnlockedArtillery", ref isAgentUnlockedArtillery, false);
            GetBool("IsAgentUnlockedGuard", ref isAgentUnlockedGuard, false);
            GetBool("IsWeaponUnlockedMissileRain", ref isWeaponUnlockedMissileRain, false);
            // Reads the CyberBurst weapon field from the TechBurst key written by Save.
            GetBool("IsWeaponUnlockedTechBurst", ref isWeaponUnlockedCyberBurst, false);
            GetBool("IsWeaponUnlockedPhotonBlaster", ref isWeaponUnlockedPhotonBlaster, false);
            GetBool("IsModuleUnlockedAOE", ref isModuleUnlockedAOE, false);
            GetBool("IsModuleUnlockedPickupRange", ref isModuleUnlockedPickupRange, false);
            GetBool("IsModuleUnlockedXpMultiplier", ref isModuleUnlockedXpMultiplier, false);
            GetBool("IsModuleUnlockedCurrencyMultiplier", ref isModuleUnlockedCurrencyMultiplier, false);
            GetBool("IsModuleUnlockedRegeneration", ref isModuleUnlockedRegeneration, false);
            GetBool("IsModuleUnlockedCritChance", ref isModuleUnlockedCritChance, false);
            GetBool("IsModuleUnlockedGetHitChance", ref isModuleUnlockedGetHitChance, false);
            GetBool("IsModuleUnlockedKnockback", ref isModuleUnlockedKnockback, false);
            // Skill unlock flags are read in a different place here than in Save; the order does
            // not matter because each key is read on its own.
            GetBool("IsSkillUnlockedEnemyOneHitChance", ref isSkillUnlockedEnemyOneHitChance, false);
            GetBool("IsSkillUnlockedEnemySpeedReduction", ref isSkillUnlockedEnemySpeedReduction, false);            
            GetBool("IsSkillUnlockedExtraDraftOptionChance", ref isSkillUnlockedExtraDraftOptionChance, false);
            GetBool("IsSkillUnlockedHealthPackDropChance", ref isSkillUnlockedHealthPackDropChance, false);
            GetBool("IsSkillUnlockedRedraft", ref isSkillUnlockedRedraft, false);
            GetBool("IsSkillUnlockedRevive", ref isSkillUnlockedRevive, false);
            GetBool("IsAugUnlockedGatlingGun", ref isAugUnlockedGatlingGun, false);
            GetBool("IsAugUnlockedRazorBlade", ref isAugUnlockedRazorBlade, false);
            GetBool("IsAugUnlockedLightningGauntlet", ref isAugUnlockedLightningGauntlet, false);
            GetBool("IsAugUnlockedIonBarrier", ref isAugUnlockedIonBarrier, false);
            GetBool("IsAugUnlockedLaserOrb", ref isAugUnlockedLaserOrb, false);
            GetBool("IsAugUnlockedPlasmaCannon", ref isAugUnlockedPlasmaCannon, false);
            GetBool("IsAugUnlockedCyberBurst", ref isAugUnlockedCyberBurst, false);
            GetBool("IsAugUnlockedSatelliteBomb", ref isAugUnlockedSatelliteBomb, false);
            GetBool("IsAugUnlockedMissileRain", ref isAugUnlockedMissileRain, false);
            GetBool("IsAugUnlockedPhotonBlaster", ref isAugUnlockedPhotonBlaster, false);
            GetBool("IsAugUnlockedMaxHealth", ref isAugUnlockedMaxHealth, false);
            GetBool("IsAugUnlockedRegeneration", ref isAugUnlockedRegeneration, false);
            GetBool("IsAugUnlockedDamage", ref isAugUnlockedDamage, false);
            GetBool("IsAugUnlockedDmgReduction", ref isAugUnlockedDmgReduction, false);
            GetBool("IsAugUnlockedCooldown", ref isAugUnlockedCooldown, false);
            GetBool("IsAugUnlockedProjectileSpeed", ref isAugUnlockedProjectileSpeed, false);
            GetBool("IsAugUnlockedDuration", ref isAugUnlockedDuration, false);
            GetBool("IsAugUnlockedAOE", ref isAugUnlockedAOE, false);
            GetBool("IsAugUnlockedPickupRange", ref isAugUnlockedPickupRange, false);
            GetBool("IsAugUnlockedMoveSpeed", ref isAugUnlockedMoveSpeed, false);
            GetBool("IsAugUnlockedCritChance", ref isAugUnlockedCritChance, false);
            GetBool("IsAugUnlockedXpMultiplier", ref isAugUnlockedXpMultiplier, false);
            GetBool("IsAugUnlockedCurrencyMultiplier", ref isAugUnlockedCurrencyMultiplier, false);
            GetBool("IsAugUnlockedGetHitChance", ref isAugUnlockedGetHitChance, false);
            GetBool("IsAugUnlockedKnockback", ref isAugUnlockedKnockback, false);
            GetInt("CurrentUltimate", ref currentUltimate, 0);
            GetBool("UltimateOverdrive", ref isUltimateUnlockedOverdrive, false);
            GetBool("UltimateBarrage", ref isUltimateUnlockedBarrageFire, false);
            GetBool("UltimateFlameGrenade", ref isUltimateUnlockedFlameGrenade, false);
            GetInt("SkillLevelMaxHealth", ref skillLevelMaxHealth, 0);
            GetInt("SkillLevelRegeneration", ref skillLevelRegeneration, 0);
            GetInt("SkillLevelDamage", ref skillLevelDamage, 0);
            GetInt("SkillLevelDmgReduction", ref skillLevelDmgReduction, 0);
            GetInt("SkillLevelCooldown", ref skillLevelCooldown, 0);
            GetInt("SkillLevelProjectileSpeed", ref skillLevelProjectileSpeed, 0);
            GetInt("SkillLevelDuration", ref skillLevelDuration, 0);
            GetInt("SkillLevelAOE", ref skillLevelAreaOfEffect, 0);
            GetInt("SkillLevelPickupRange", ref skillLevelPickupRange, 0);
            GetInt("SkillLevelMoveSpeed", ref skillLevelMoveSpeed, 0);
            GetInt("SkillLevelCritChance", ref skillLevelCritChance, 0);
            GetInt("SkillLevelCritMultiplier", ref skillLevelCritMultiplier, 0);
            GetInt("SkillLevelXpMultiplier", ref skillLevelXpMultiplier, 0);
            GetInt("SkillLevelCurrencyMultiplier", ref skillLevelCurrencyMultiplier, 0);
            GetInt("SkillLevelGetHitChance", ref skillLevelGetHitChance, 0);
            GetInt("SkillLevelKnockback", ref skillLevelKnockback, 0);
            GetInt("SkillLevelProjectiles", ref skillLevelProjectiles, 0);
            GetInt("SkillLevelAbilitySlots", ref skillLevelAbilitySlots, 0);
            GetInt("SkillLevelEnemyOneHitChance", ref skillLevelEnemyOneHitChance, 0);
            GetInt("SkillLevelEnemySpeedReduction", ref skillLevelEnemySpeedReduction, 0);
            GetInt("SkillLevelExtraDraftOptionChance", ref skillLevelExtraDraftOptionChance, 0);
            GetInt("SkillLevelHealthPackDropChance", ref skillLevelHealthPackDropChance, 0);
            GetInt("SkillLevelRedraft", ref skillLevelRedraft, 0);
            GetInt("SkillLevelRevive", ref skillLevelRevive, 0);
            // Runs after the scalar fields so that the collections Save needs exist once Load
            // returns.
            LoadAssignments();
        }

        /// <summary>
        /// Deletes every PlayerPrefs key for the application, not only the keys this class writes;
        /// the static fields keep their values, so a following Save writes them all back.
        /// </summary>
        public static void Clear()
        {
            // DeleteAll does not reset the fields; call Load afterwards to return them to their
            // defaults.
            PlayerPrefs.DeleteAll();
        }

        /// <summary>
        /// Table of objective keys that Save and Load walk; each name is stored directly as a
        /// PlayerPrefs int key, so renaming an entry makes its saved counter read back as 0.
        /// </summary>
        public static string[] objectiveNames = new string[]
        {
            "Aug_MaxLevel_GatlingGun", "Loot_ShooterGunParts", "Aug_MaxLevel_RazorBlade", "Loot_MongrelRazorFangs", "Recruit_Mechanic", "Aug_MaxLevel_PlasmaCannon", "Loot_ShooterSubEnergyCores",
            "Recruit_Gunner", "Aug_MaxLevel_LightningGauntlet", "Aug_Terminate_BeastSub", "Recruit_Technician", "Aug_MaxLevel_LaserOrb", "Aug_AnyMission_AllModes", "Recruit_Sniper", "Aug_MaxLevel_SatelliteBomb",
            "Aug_Terminate_Drones", "Recruit_Commander", "Aug_MaxLevel_IonBarrier", "Loot_LancerArmorPlates", "Recruit_Guard", "Aug_MaxLevel_CyberBurst", "Aug_Terminate_Slinger", "Aug_Atlantis_EliteMode",
            "Aug_MaxLevel_PhotonBlaster", "Aug_Terminate_LancerSub", "Aug_Atlantis_NightMode", "Aug_MaxLevel_MaxHealth", "Aug_Collect_HealthSingle", "Aug_MaxLevel_Regeneration", "Aug_CollectPickups_HealthPacksSingle",
            "Aug_MaxLevel_Cooldown", "Aug_Paris_AllModes", "Aug_Level_Sniper100", "Aug_MaxLevel_ProjectileSpeed", "Loot_TankPropellants", "Aug_MaxLevel_MovementSpeed", "Loot_WarriorStimulants",
            "Aug_MaxLevel_XpValue", "Aug_Level_AnyAgent120", "Aug_MaxLevel_Currency", "Aug_Collect_CurrencySingle", "Aug_MaxLevel_PickupRange", "PickupRange_CollectPickups_AnySingle", "Aug_MaxLevel_Knockback",
            "Aug_Level_Engineer", "Regeneration_Collect_Health", "GetHitChance_Paris_HordeMode", "AOE_MaxLevel_RazorBlade", "AOE_MaxLevel_SatelliteBomb", "AOE_MaxLevel_MissileRain",
            "CritChance_CompleteMissionWith_Gunfighter", "Acquire_PhotonBlaster", "XpMultiplier_Level_AnyAgent", "CurrencyMultiplier_Collect_Currency", "PickupRange_CollectPickups_Any",
            "Knockback_CompleteMissionWith_Engineer", "Acquire_TechBurst", "Recruit_Artillery", "MissileRain_CompleteMissionWith_Artillery", "Recruit_Gunfighter", "PhotonBlaster_CompleteMissionWith_Gunfighter",
            "Recruit_Engineer", "TechBurst_CompleteMissionWith_Engineer", "EnemyOneHitChance_Paris_HordeMode", "EnemyOneHitChance_Berlin_HordeMode", "EnemyOneHitChance_Atlantis_HordeMode",
            "EnemySpeedReduction_Terminate_AnyFinalBosses", "ExtraDraftOptionChance_Level_AnyAgent", "HealthPackDropChance_CollectPickups_HealthPacks", "Redraft_Level_Soldier", "Redraft_Level_Mechanic",
            "Redraft_Level_Gunner", "Revive_AnyMission_HordeMode", "Revive_AnyMission_NightMode", "Revive_AnyMission_EliteMode", "Ult_Overdrive_Paris", "Loot_MinibossParisOverdriveComponents",
            "Ult_BarrageFire_Berlin", "Loot_MinibossBerlinBarragePayloads", "Ult_FlameGrenage_Atlantis", "Loot_MinibossAtlantisNapalmFuel"
        };

        /// <summary>
        /// Table of assignment names; each is stored as the bool key "Submitted_&lt;name&gt;", so
        /// adding a name adds a key and renaming one loses its saved state.
        /// </summary>
        public static string[] assignmentNames = new string[]
        {
            "Augmentations_GatlingGun", "Augmentations_RazorBlade", "Augmentations_PlasmaCannon", "Augmentations_LightningGauntlet", "Augmentations_LaserOrb", "Augmentations_SatelliteBomb",
            "Augmentations_IonBarrier", "Augmentations_CyberBurst", "Augmentations_PhotonBlaster", "Augmentations_MaxHealth", "Augmentations_Regeneration", "Augmentations_Cooldown",
            "Augmentations_ProjectileSpeed", "Augmentations_MovementSpeed", "Augmentations_XpMultiplier", "Augmentations_CurrencyMultiplier", "Augmentations_PickupRange",
            "Augmentations_Knockback", "Modules_Regeneration", "Modules_GetHitChance", "Modules_AOE", "Modules_CritChance", "Modules_XpMultiplier", "Modules_CurrencyMultiplier", "Modules_PickupRange",
            "Modules_Knockback", "Weapons_MissileRain", "Weapons_PhotonBlaster", "Weapons_TechBurst", "Skills_EnemyOneHitChance", "Skills_EnemySpeedReduction", "Skills_ExtraDraftOptionChance",
            "Skills_HealthPackDropChance", "Skills_Redraft", "Skills_Revive", "Ultimates_Overdrive", "Ultimates_BarrageFire", "Ultimates_FlameGrenade"
        };

        /// <summary>
        /// Thin wrappers over PlayerPrefs setters used by Save; there is no shared SetBool because
        /// Save defines its own local one.
        /// </summary>
        internal static void SetInt(string key, int value)
        {
            PlayerPrefs.SetInt(key, value);
        }

        internal static void SetFloat(string key, float value)
        {
            PlayerPrefs.SetFloat(key, value);
        }
        
        internal static void SetString(string key, string value)
        {
            PlayerPrefs.SetString(key, value);
        }

        /// <summary>
        /// The getters take the target field by ref so one helper can fill any field; the field's
        /// value before the call is ignored and always overwritten.
        /// </summary>
        internal static void GetBool(string key, ref bool field, bool defaultValue)
        {
            // The default bool is turned into 0 or 1 so PlayerPrefs can return it for an absent
            // key; Convert.ToBoolean makes any nonzero stored int true.
            field = System.Convert.ToBoolean(PlayerPrefs.GetInt(key, System.Convert.ToInt32(defaultValue)));
        }

        /// <summary>
        /// Returns the stored int, or defaultValue when the key is absent.
        /// </summary>
        internal static void GetInt(string key, ref int field, int defaultValue)
        {
            field = PlayerPrefs.GetInt(key, defaultValue);
        }

        /// <summary>
        /// Returns the stored float, or defaultValue when the key is absent.
        /// </summary>
        internal static void GetFloat(string key, ref float field, float defaultValue)
        {
            field = PlayerPrefs.GetFloat(key, defaultValue);
        }

        /// <summary>
        /// Used for the version string and the three active assignment slots.
        /// </summary>
        internal static void GetString(string key, ref string field, string defaultValue)
        {
            // An absent key gives defaultValue; every call in this class passes the empty string.
            field = PlayerPrefs.GetString(key, defaultValue);
        }
    }
}
