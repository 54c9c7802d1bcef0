/*
 * Serializable tuning data for an AI controller: AIAdvancedOptions holds timing, behaviour weights
 * and desirability settings with their defaults, and nests an AIReactionParameters of boolean
 * switches. Neither class has logic of its own.
 */
using UnityEngine;

[System.Serializable]
public class AIAdvancedOptions {
    public float timeBetweenActions = 0.05f;
    public float timeBetweenDecisions;
    public float aggressiveness = 0.5f;
    public float ruleCompliance = 0.9f;
    public float comboEfficiency = 1;
    public float movementDuration = 0.1f;
    public int buttonSequenceInterval = 1;
    public AIAttackDesirabilityCalculation attackDesirabilityCalculation = AIAttackDesirabilityCalculation.Max;
    public AIDesirability defaultDesirability;
    /// <summary>
    /// Created inline, so a freshly constructed options object never starts with a null
    /// reactionParameters.
    /// </summary>
    public AIReactionParameters reactionParameters = new AIReactionParameters();
    public bool playRandomMoves;
}

[System.Serializable]
public class AIReactionParameters {
    public bool attackWhenEnemyIsBlocking = true;
    public bool attackWhenEnemyIsDown;
    public bool stopBlockingWhenEnemyIsStunned = true;
    public bool inputWhenBlocking = true;
    public bool inputWhenStunned = true;
    public bool inputWhenDown;
    /// <summary>
    /// The filter switches default to on, except the attack speed filter.
    /// </summary>
    public bool enableAttackTypeFilter = true;
    public bool enableAttackSpeedFilter;
    public bool enableGaugeFilter = true;
    public bool enableDistanceFilter = true;
    public bool enableDamageFilter = true;
    public bool enableHitConfirmTypeFilter = true;
    public bool enableHitTypeFilter = true;
}
