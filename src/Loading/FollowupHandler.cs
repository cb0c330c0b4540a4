/*
 * Replays unlock and upgrade tracking events from saved player preferences and applies one-off
 * save migrations gated on the last played version. UnlockMissedAchievements reads
 * PlayerPreferences flags and fires the matching TrackingMessageBus events. Some of those events
 * fire on every call, while other blocks run only when VersionHelper reports the stored version as
 * older than a threshold, and one block runs only for one exact stored version. HandleGameStart is
 * a separate check for the agent at index 0.
 */
using Core.Tracking; 

namespace Core.Loading
{
    public static class FollowupHandler 
    {
        /// <summary>
        /// Agent, ultimate and gear events fire on every call whatever the version, so listeners
        /// receive them again each time this runs. Only the blocks further down are gated, and they
        /// read PlayerPreferences.lastPlayedVersion. They can only see an older version if that
        /// value has not yet been overwritten with the current one when this method is called.
        /// </summary>
        public static void UnlockMissedAchievements()
        {
            if (PlayerPreferences.isAgentUnlockedEngineer)
            {
                TrackingMessageBus.InvokeUnlockAgentEngineer();
            }

            if (PlayerPreferences.isAgentUnlockedGunner)
            {
                TrackingMessageBus.InvokeUnlockAgentGunner();
            }

            if (PlayerPreferences.isAgentUnlockedSniper)
            {
                TrackingMessageBus.InvokeUnlockAgentSniper();
            }

            if (PlayerPreferences.isAgentUnlockedGunfighter)
            {
                TrackingMessageBus.InvokeUnlockAgentGunfighter();
            }
            
            if (PlayerPreferences.isAgentUnlockedMechanic)
            {
                TrackingMessageBus.InvokeUnlockAgentMechanic();
            }

            if (PlayerPreferences.isAgentUnlockedTechnician)
            {
                TrackingMessageBus.InvokeUnlockAgentTechnician();
            }

            if (PlayerPreferences.isAgentUnlockedArtillery)
            {
                TrackingMessageBus.InvokeUnlockAgentArtillery();
            }

            if (PlayerPreferences.isAgentUnlockedCommander)
            {
                TrackingMessageBus.InvokeUnlockAgentCommander();
            }

            if (PlayerPreferences.isAgentUnlockedGuard)
            {
                TrackingMessageBus.InvokeUnlockAgentGuard();
            }

            if (PlayerPreferences.isUltimateUnlockedOverdrive)
            {
                TrackingMessageBus.InvokeUnlockUltimateOverdrive();
            }

            if (PlayerPreferences.isUltimateUnlockedBarrageFire)
            {
                TrackingMessageBus.InvokeUnlockUltimateBarrage();
            }

            if (PlayerPreferences.isUltimateUnlockedFlameGrenade)
            {
                TrackingMessageBus.InvokeUnlockUltimateFlameGrenade();
            }
            
            // These two checks are cumulative thresholds, not exclusive cases. A slot level of 2
            // or more fires both gear events, a level of 1 fires only the first, and 0 or a
            // negative value fires neither.
            if (PlayerPreferences.skillLevelAbilitySlots > 0)
            {
                TrackingMessageBus.InvokeUpgradeSkillsGear_1();
            }
            
            if (PlayerPreferences.skillLevelAbilitySlots > 1)
            {
                TrackingMessageBus.InvokeUpgradeSkillsGear_2();
            }
            
            // Builds a total from the stored currency, the amount spent on passive skills, and a
            // fixed amount per unlocked ultimate and agent, then passes that total to the followup
            // event. Only the local copy is summed, so PlayerPreferences.currency itself is not
            // changed here. For example, 200 currency, 300 spent, and Overdrive and Technician
            // unlocked gives 200 + 300 + 1000 + 500 = 2000.
            if (VersionHelper.LastPlayedBefore("0.7.1"))
            {
                var currency = PlayerPreferences.currency;
                
                currency += PlayerPreferences.totalSpentOnPassiveSkills;
                
                if (PlayerPreferences.isUltimateUnlockedFlameGrenade)
                {
                    currency += 1000;
                }
            
                if (PlayerPreferences.isUltimateUnlockedBarrageFire)
                {
                    currency += 1000;
                }

                if (PlayerPreferences.isUltimateUnlockedOverdrive)
                {
                    currency += 1000;
                }

                if (PlayerPreferences.isAgentUnlockedTechnician)
                {
                    currency += 500;
                }

                if (PlayerPreferences.isAgentUnlockedSniper)
                {
                    currency += 1000;
                }
            
                if (PlayerPreferences.isAgentUnlockedMechanic)
                {
                    currency += 500;
                }
            
                if (PlayerPreferences.isAgentUnlockedGunner)
                {
                    currency += 500;
                }
            
                if (PlayerPreferences.isAgentUnlockedGunfighter)
                {
                    currency += 1500;
                }
            
                if (PlayerPreferences.isAgentUnlockedGuard)
                {
                    currency += 1000;
                }

                if (PlayerPreferences.isAgentUnlockedEngineer)
                {
                    currency += 1500;
                }

                if (PlayerPreferences.isAgentUnlockedCommander)
                {
                    currency += 1000;
                }

                if (PlayerPreferences.isAgentUnlockedArtillery)
                {
                    currency += 1500;
                }
            
                TrackingMessageBus.InvokeFollowupCurrency(currency);
            }
            
            // Records each unlocked ultimate as a submitted assignment, then fires the satellite
            // bomb unlock only if that assignment name is already in the list.
            if (VersionHelper.LastPlayedBefore("1.0"))    
            {
                if (PlayerPreferences.isUltimateUnlockedOverdrive)
                {
                    PlayerPreferences.submittedAssignments.Add("Ultimates_Overdrive");
                }

                if (PlayerPreferences.isUltimateUnlockedBarrageFire)
                {
                    PlayerPreferences.submittedAssignments.Add("Ultimates_BarrageFire");
                }
            
                if (PlayerPreferences.isUltimateUnlockedFlameGrenade)
                {
                    PlayerPreferences.submittedAssignments.Add("Ultimates_FlameGrenade");
                }

                if (PlayerPreferences.submittedAssignments.Contains("Augmentations_SatelliteBomb"))
                {
                    TrackingMessageBus.InvokeUnlockAugSatelliteBomb();
                }
            }

            // Only saves with completedLevel above 0 get game modes unlocked and the unlock visit
            // flag set; a save with no completed level keeps both unchanged.
            if (VersionHelper.LastPlayedBefore("1.3"))
            {
                if (PlayerPreferences.completedLevel > 0)
                {
                    PlayerPreferences.areGamemodesUnlocked = true;
                    PlayerPreferences.hasVisitedGamemodeUnlock = true;
                }
            }
            
            // These two unlocks are decided by submitted assignment names, not by the
            // isAugUnlocked flags that the block below checks.
            if (VersionHelper.LastPlayedBefore("1.5"))
            {
                if (PlayerPreferences.submittedAssignments.Contains("Augmentations_LightningGauntlet"))
                {
                    TrackingMessageBus.InvokeUnlockAugLightningGauntlet();
                }

                if (PlayerPreferences.submittedAssignments.Contains("Augmentations_MovementSpeed"))
                {
                    TrackingMessageBus.InvokeUnlockAugMoveSpeed();
                }
            }

            // This is an exact string match, unlike the LastPlayedBefore checks above. It runs
            // only for a stored version of exactly "3.3", so "3.3.0" or "3.2" skip it.
            if (PlayerPreferences.lastPlayedVersion == "3.3")
            {
                if (PlayerPreferences.isAugUnlockedGatlingGun)
                {
                    TrackingMessageBus.InvokeUnlockAugGatlingGun();
                }
                
                if (PlayerPreferences.isAugUnlockedRazorBlade)
                {
                    TrackingMessageBus.InvokeUnlockAugRazorBlade();
                }
                
                if (PlayerPreferences.isAugUnlockedPlasmaCannon)
                {
                    TrackingMessageBus.InvokeUnlockAugPlasmaCannon();
                }
                
                if (PlayerPreferences.isAugUnlockedLightningGauntlet)
                {
                    TrackingMessageBus.InvokeUnlockAugLightningGauntlet();
                }
                
                if (PlayerPreferences.isAugUnlockedLaserOrb)
                {
                    TrackingMessageBus.InvokeUnlockAugLaserOrb();
                }
                
                if (PlayerPreferences.isAugUnlockedCooldown)
                {
                    TrackingMessageBus.InvokeUnlockAugCooldown();
                }
                
                if (PlayerPreferences.isAugUnlockedProjectileSpeed)
                {
                    TrackingMessageBus.InvokeUnlockAugProjectileSpeed();
                }
                
                if (PlayerPreferences.isAugUnlockedMoveSpeed)
                {
                    TrackingMessageBus.InvokeUnlockAugMoveSpeed();
                }
            }
        }

        /// <summary>
        /// Fires the soldier event only when the current agent index is 0; any other agent fires
        /// nothing here.
        /// </summary>
        public static void HandleGameStart()
        {
            if (PlayerPreferences.currentAgent == 0)
            {
                TrackingMessageBus.InvokePlayWithAgentSoldier();
            }
        }
    }
}
