/*
 * Asset type, created from the editor's asset menu, that holds a game mode description and typed
 * reward amounts.
 */
using System;
using UnityEngine;

[CreateAssetMenu(menuName = "ScriptableObject/ConfigGameMode")]
public class ConfigGameMode : ScriptableObject {
    [Serializable]
    public class GameModeReward {
        public RewardType _Type;
        public int _Amount;
    }

    public string Description;
    public GameModeReward[] Rewards;
}
