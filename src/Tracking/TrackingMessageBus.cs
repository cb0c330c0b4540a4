/*
 * Static events announce one unlock or upgrade each, grouped as agents, ultimates and skills, and
 * augmentations, plus one int event that carries a currency amount. Each invoker raises its event
 * and does nothing when no handler is attached, so senders never check for subscribers. In the
 * tests, handlers count or list what arrives while the game plays or while the unlocks of an older
 * save are sent again. Those later sends show that a handler may receive the same unlock more than
 * once, so it should not treat a second raise as new progress.
 */
using System;

namespace Core.Tracking
{
    // unlocks and progress for the achievement tracking
    public static class TrackingMessageBus
    {
        #region agents
        /// <summary>
        /// Because the events are static and outlive every scene, a handler added here stays
        /// attached until it is removed with -=, and it keeps its target alive until then.
        /// </summary>
        public static event Action UnlockAgentEngineer;
        public static event Action UnlockAgentGunner;
        public static event Action UnlockAgentSniper;
        public static event Action UnlockAgentGunfighter;
        public static event Action UnlockAgentMechanic;
        public static event Action UnlockAgentTechnician;
        public static event Action UnlockAgentArtillery;
        public static event Action UnlockAgentCommander;
        public static event Action UnlockAgentGuard;
        /// <summary>
        /// Unlike its neighbours, this reports a game played with the soldier, not an unlock. The
        /// play tests see it on presses of play.
        /// </summary>
        public static event Action PlayWithAgentSoldier;

        /// <summary>
        /// Handlers run in the order they were added. One that throws stops the handlers after it,
        /// and the exception reaches whoever called the invoker.
        /// </summary>
        public static void InvokeUnlockAgentEngineer() => UnlockAgentEngineer?.Invoke();
        public static void InvokeUnlockAgentGunner() => UnlockAgentGunner?.Invoke();
        public static void InvokeUnlockAgentSniper() => UnlockAgentSniper?.Invoke();
        public static void InvokeUnlockAgentGunfighter() => UnlockAgentGunfighter?.Invoke();
        public static void InvokeUnlockAgentMechanic() => UnlockAgentMechanic?.Invoke();
        public static void InvokeUnlockAgentTechnician() => UnlockAgentTechnician?.Invoke();
        public static void InvokeUnlockAgentArtillery() => UnlockAgentArtillery?.Invoke();
        public static void InvokeUnlockAgentCommander() => UnlockAgentCommander?.Invoke();
        public static void InvokeUnlockAgentGuard() => UnlockAgentGuard?.Invoke();
        public static void InvokePlayWithAgentSoldier() => PlayWithAgentSoldier?.Invoke();
        #endregion

        #region ultimates and skills
        public static event Action UnlockUltimateOverdrive;
        public static event Action UnlockUltimateBarrage;
        public static event Action UnlockUltimateFlameGrenade;
        /// <summary>
        /// Each gear level has its own event. In the followup test, a save with ability slots at
        /// level 2 receives both, level 1 first.
        /// </summary>
        public static event Action UpgradeSkillsGear_1;
        public static event Action UpgradeSkillsGear_2;

        public static void InvokeUnlockUltimateOverdrive() => UnlockUltimateOverdrive?.Invoke();
        public static void InvokeUnlockUltimateBarrage() => UnlockUltimateBarrage?.Invoke();
        public static void InvokeUnlockUltimateFlameGrenade() => UnlockUltimateFlameGrenade?.Invoke();
        public static void InvokeUpgradeSkillsGear_1() => UpgradeSkillsGear_1?.Invoke();
        public static void InvokeUpgradeSkillsGear_2() => UpgradeSkillsGear_2?.Invoke();
        #endregion

        #region currency
        // the refund of an older save: the currency it should hold
        public static event Action<int> FollowupCurrency;

        /// <summary>
        /// The amount passes through unchanged. For example, a 0.7.0 save with 100 coins and 50
        /// spent on skills is sent 2150 in the followup test.
        /// </summary>
        public static void InvokeFollowupCurrency(int currency) => FollowupCurrency?.Invoke(currency);
        #endregion

        #region augmentations
        public static event Action UnlockAugGatlingGun;
        public static event Action UnlockAugRazorBlade;
        public static event Action UnlockAugPlasmaCannon;
        public static event Action UnlockAugLightningGauntlet;
        public static event Action UnlockAugLaserOrb;
        public static event Action UnlockAugSatelliteBomb;
        public static event Action UnlockAugCooldown;
        public static event Action UnlockAugProjectileSpeed;
        /// <summary>
        /// The followup test expects move speed again for a 3.3 save but not for a 3.4 one.
        /// </summary>
        public static event Action UnlockAugMoveSpeed;

        public static void InvokeUnlockAugGatlingGun() => UnlockAugGatlingGun?.Invoke();
        public static void InvokeUnlockAugRazorBlade() => UnlockAugRazorBlade?.Invoke();
        public static void InvokeUnlockAugPlasmaCannon() => UnlockAugPlasmaCannon?.Invoke();
        public static void InvokeUnlockAugLightningGauntlet() => UnlockAugLightningGauntlet?.Invoke();
        public static void InvokeUnlockAugLaserOrb() => UnlockAugLaserOrb?.Invoke();
        public static void InvokeUnlockAugSatelliteBomb() => UnlockAugSatelliteBomb?.Invoke();
        public static void InvokeUnlockAugCooldown() => UnlockAugCooldown?.Invoke();
        public static void InvokeUnlockAugProjectileSpeed() => UnlockAugProjectileSpeed?.Invoke();
        public static void InvokeUnlockAugMoveSpeed() => UnlockAugMoveSpeed?.Invoke();
        #endregion
    }
}
