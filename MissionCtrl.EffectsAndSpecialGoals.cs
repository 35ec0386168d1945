/*
 * Controls which background characters and effects are active during a mission, saves and loads
 * the special-goal statistics, and checks whether a given special goal has been met. The hide and
 * recover methods walk the same three lists: non-task NPCs, police and non-mission animals. Hiding
 * removes each one from the enemy factory and deactivates it, and recovering reverses this. The
 * special-goal data is read from storage as JSON by ReadGameData, or created fresh when nothing is
 * saved. CheckSpecialFinished then tests one goal type against that data.
 */
using UnityEngine;

public partial class MissionCtrl : MonoInstance<MissionCtrl> {
    public void HideNonNpcAndPolice()
    {
        // Each player is unregistered from the enemy factory before it is deactivated, so the
        // factory stops tracking it while it is hidden.
        for (int i = 0; i < nonTaskNonPerNpcPlayers.Count; i++)
        {
            gameCtrl.m_pEnemyFactory.DeletePlayerBase(nonTaskNonPerNpcPlayers[i].m_player);
            nonTaskNonPerNpcPlayers[i].SetActive(false);
        }

        for (int i = 0; i < policePlayers.Count; i++)
        {
            gameCtrl.m_pEnemyFactory.DeletePlayerBase(policePlayers[i].m_player);
            policePlayers[i].SetActive(false);
        }

        for (int i = 0; i < noneMissionAnimalPlayers.Count; i++)
        {
            gameCtrl.m_pEnemyFactory.DeletePlayerBase(noneMissionAnimalPlayers[i].m_player);
            noneMissionAnimalPlayers[i].SetActive(false);
        }
    }

    public void RecoverNonNpcAndPolice()
    {
        // While the enemy factory reports that it is hiding players, nothing is restored, and all
        // three groups stay hidden.
        if(GameCtrl.GetInstance().m_pEnemyFactory.GetIsHidingPLayer()){
            return;
        }
        for (int i = 0; i < nonTaskNonPerNpcPlayers.Count; i++)
        {
            // Only players the factory does not already hold are registered again and reactivated,
            // so calling this twice never registers a player twice.
            if (!gameCtrl.m_pEnemyFactory.ContainPlayerBase(nonTaskNonPerNpcPlayers[i].m_player))
            {
                gameCtrl.m_pEnemyFactory.RegisterPlayerBase(nonTaskNonPerNpcPlayers[i].m_player);
                nonTaskNonPerNpcPlayers[i].SetActive(true);
            }
        }
        for (int i = 0; i < policePlayers.Count; i++)
        {
            if (!gameCtrl.m_pEnemyFactory.ContainPlayerBase(policePlayers[i].m_player))
            {
                gameCtrl.m_pEnemyFactory.RegisterPlayerBase(policePlayers[i].m_player);
                policePlayers[i].SetActive(true);
            }

        }
        for (int i = 0; i < noneMissionAnimalPlayers.Count; i++)
        {
            if (!gameCtrl.m_pEnemyFactory.ContainPlayerBase(noneMissionAnimalPlayers[i].m_player))
            {
                gameCtrl.m_pEnemyFactory.RegisterPlayerBase(noneMissionAnimalPlayers[i].m_player);
                noneMissionAnimalPlayers[i].SetActive(true);
            }

        }
    }

    public void DisableEffect() {
        // Every entry in listEffects goes through the gun particle controller; EnableEffect undoes
        // this through RecoverEffect.
        for (int i = 0; i < listEffects.Count; i++)
        {
            GunParticalEffectsCtrl.GetInstance().HideEffect(listEffects[i]);
        }
    }
    public void EnableEffect()
    {
        for (int i = 0; i < listEffects.Count; i++)
        {
            GunParticalEffectsCtrl.GetInstance().RecoverEffect(listEffects[i]);
        }
    }

    public void ReadGameData() {
        // Without the saved flag, a fresh MissionSpecialData with default values is used instead
        // of parsing JSON.
        if (GameDataSave.HasSavedSpecialMissionData) {
            string saveBufferMissionSpecialData = string.Empty;
            GameDataSave.ReadSpecialMissionData(ref saveBufferMissionSpecialData);
            m_dMissionSpecialData = LitJson.JsonMapper.ToObject<MissionSpecialData>(saveBufferMissionSpecialData);
        } else {
            m_dMissionSpecialData = new MissionSpecialData();
        }
    }

    public void SaveGameData() {
        string saveBufferMissionSpecialData = LitJson.JsonMapper.ToJson(m_dMissionSpecialData);
        GameDataSave.SaveSpecialMissionData(ref saveBufferMissionSpecialData);
        // The flag is set only after the JSON has been written, and ReadGameData relies on it to
        // decide whether to parse saved data.
        GameDataSave.HasSavedSpecialMissionData = true;
    }

    /// <summary>
    /// Each goal type is checked against the stored statistics, and para is the goal's threshold.
    /// GainGoldMedal, FinishMissionOneTime and the weapon, blood, hurt and horse goals ignore para.
    /// </summary>
    public bool CheckSpecialFinished(MissionSpecialType specialMissionType, int para, bool isFailed = false) {
        switch (specialMissionType) {
            case MissionSpecialType.HitRate:
                // With no shots fired, the hit-rate goal counts as met, and this also avoids
                // dividing by zero.
                if (m_dMissionSpecialData.HitSumNum <= 0)
                {
                    return true;
                }
                // para is a percentage, for example 45 hits out of 60 shots gives 0.75, which
                // meets a para of 70 because 0.75 >= 0.70.
                return ((float)m_dMissionSpecialData.HitNum / (float)m_dMissionSpecialData.HitSumNum) >= (para / 100f);
            case MissionSpecialType.Headshot:
                return m_dMissionSpecialData.HeadShotNum >= para;
            case MissionSpecialType.FinishLessThanRound:
                return m_dMissionSpecialData.FinishRoundNum <= para;
            case MissionSpecialType.GainCoin:
                return m_dMissionSpecialData.GainCoinNum >= para;
            case MissionSpecialType.GainGoldMedal:
                return m_dMissionSpecialData.WinRanking == 1;
            case MissionSpecialType.MaxCombineNum:
                return m_dMissionSpecialData.MaxComboNum >= para;
            case MissionSpecialType.FinishMissionOneTime:
                return m_dMissionSpecialData.FinishRoundNum <= 1;
            case MissionSpecialType.FinishMissionInTime:
                // A failed mission never satisfies the time goal, whatever the elapsed time.
                if (isFailed) {
                    return false;
                }
                // Elapsed time is the current native seconds minus the stored start time, and it
                // must not exceed para.
                return MathfVec.GetNativeSeconds() - m_dMissionSpecialData.StartMissionTimeSeconds <= para;
            case MissionSpecialType.OnlyUsePistolGun:
                return m_dMissionSpecialData.HasUsePistolGun 
                && !m_dMissionSpecialData.HasUseKinife
                && !m_dMissionSpecialData.HasUseRilfe
                && !m_dMissionSpecialData.HasUseShotgun;
            case MissionSpecialType.KinfeKillEnemy:
                return m_dMissionSpecialData.KnifeKillEnmiesNum >= para;
            case MissionSpecialType.NoUseBlood:
                return !m_dMissionSpecialData.HasUsedBlood;
            case MissionSpecialType.KillEnemyOneShoot:
                return m_dMissionSpecialData.KillEnemyOneShoot;
            case MissionSpecialType.KillAllEnemyOnHorse:
                return m_dMissionSpecialData.KillEnemyNotOnHorseNum <= 0 ;
            case MissionSpecialType.OnlyUseShotgun:
                return !m_dMissionSpecialData.HasUsePistolGun
                && !m_dMissionSpecialData.HasUseKinife
                && !m_dMissionSpecialData.HasUseRilfe
                && m_dMissionSpecialData.HasUseShotgun;
            case MissionSpecialType.NoBeHurt:
                return !m_dMissionSpecialData.hasBeHurt;
            // Goal types not listed here always report unfinished.
            default:
                return false;
        }
    }
}
