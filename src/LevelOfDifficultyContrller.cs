/*
 * Keeps three inspector-edited sets of damage values, one for each difficulty. It copies the
 * chosen set into the shared ResourcesController fields, which are read by components such as
 * BombController and EnemyPropController. The nested classes have identical fields, so each switch
 * case copies the same six values from a different set. Values reach the game only when
 * SetLevelOfDifficulty runs, and components that read them at Start keep whatever was there then.
 */
using UnityEngine;

public class LevelOfDifficultyContrller : MonoBehaviour {

	[SerializeField]
    public EasyLevel easyLevel = new EasyLevel();
	[SerializeField]
    public MediumLevel mediumLevel = new MediumLevel();
	[SerializeField]
    public HardLevel hardLLevel = new HardLevel();
    
    /// <summary>
    /// Serializable lets the inspector show and save each nested set as part of this component.
    /// </summary>
    [System.Serializable]
    public class EasyLevel {
        public float EnemyDamage;
        public float BombDamage;
        public float SimplyMineDamage;
        public float TrapMineDamage;
        public float MashinegunDamage;
        public float PlayerDamage;
    }
	[System.Serializable]
    public class MediumLevel {
        public float EnemyDamage;
        public float BombDamage;
        public float SimplyMineDamage;
        public float TrapMineDamage;
        public float MashinegunDamage;
        public float PlayerDamage;
    }
	[System.Serializable]
    public class HardLevel {
        public float EnemyDamage;
        public float BombDamage;
        public float SimplyMineDamage;
        public float TrapMineDamage;
        public float MashinegunDamage;
        public float PlayerDamage;
    }

    public void SetLevelOfDifficulty(GameManager.LevelsOfDifficulty currentLevel) {
        // A value outside the three cases, such as an unchecked int cast from a button, matches no
        // branch and leaves every damage value unchanged.
        switch(currentLevel) {
            case GameManager.LevelsOfDifficulty.easy:
                ResourcesController._Instance.BombDamage = easyLevel.BombDamage;
                ResourcesController._Instance.SimplyMineDamage = easyLevel.SimplyMineDamage;
                ResourcesController._Instance.TrapMineDamage = easyLevel.TrapMineDamage;
                ResourcesController._Instance.MashinegunDamage = easyLevel.MashinegunDamage;
                ResourcesController._Instance.EnemyDamage = easyLevel.EnemyDamage;
                ResourcesController._Instance.PlayerDamage = easyLevel.PlayerDamage;
                break;
            case GameManager.LevelsOfDifficulty.medium:
                ResourcesController._Instance.BombDamage = mediumLevel.BombDamage;
                ResourcesController._Instance.SimplyMineDamage = mediumLevel.SimplyMineDamage;
                ResourcesController._Instance.TrapMineDamage = mediumLevel.TrapMineDamage;
                ResourcesController._Instance.MashinegunDamage = mediumLevel.MashinegunDamage;
                ResourcesController._Instance.EnemyDamage = mediumLevel.EnemyDamage;
                ResourcesController._Instance.PlayerDamage = mediumLevel.PlayerDamage;
                break;
            case GameManager.LevelsOfDifficulty.hard:
                ResourcesController._Instance.BombDamage = hardLLevel.BombDamage;
                ResourcesController._Instance.SimplyMineDamage = hardLLevel.SimplyMineDamage;
                ResourcesController._Instance.TrapMineDamage = hardLLevel.TrapMineDamage;
                ResourcesController._Instance.MashinegunDamage = hardLLevel.MashinegunDamage;
                ResourcesController._Instance.EnemyDamage = hardLLevel.EnemyDamage;
                ResourcesController._Instance.PlayerDamage = hardLLevel.PlayerDamage;
                break;
        }
    }
}
