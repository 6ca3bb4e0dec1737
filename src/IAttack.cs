 /// <summary>
 /// Contract for an attacker: one attack action and a hook run on each state cycle.
 /// </summary>
 interface IAttack
    {
        void Attack();
        void OnStateCycle();
    }
