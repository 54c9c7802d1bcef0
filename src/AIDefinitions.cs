/*
 * Named numeric thresholds for an AI, grouped by topic into five serializable classes that
 * AIDefinitions bundles. Each class only maps labels to float defaults and has no logic.
 */
using System;

[Serializable]
public class AIDefinitions {
    /// <summary>
    /// These five references have no initializers, so a plain new AIDefinitions() leaves them null.
    /// </summary>
    public DamageDefinitions damage;
    public DistanceDefinitions distance;
    public DesirabilityDefinitions desirability;
    public HealthDefinitions health;
    public SpeedDefinitions speed;
}

[Serializable]
public class DamageDefinitions {
    /// <summary>
    /// Damage steps rise by 0.05, from 0.05 up to 0.25.
    /// </summary>
    public float veryWeak = 0.05f;
    public float weak = 0.1f;
    public float medium = 0.15f;
    public float strong = 0.2f;
    public float veryStrong = 0.25f;
}

[Serializable]
public class DistanceDefinitions {
    public float veryClose = 0.05f;
    public float close = 0.25f;
    public float mid = 0.5f;
    public float far = 0.75f;
    public float veryFar = 0.95f;
}

[Serializable]
public class DesirabilityDefinitions {
    public float theWorstOption = 0;
    public float veryUndesirable = 0.15f;
    public float undesirable = 0.3f;
    public float notBad = 0.45f;
    public float desirable = 0.6f;
    public float veryDesirable = 0.8f;
    public float theBestOption = 1;
}

[Serializable]
public class HealthDefinitions {
    /// <summary>
    /// Declared out of order: by value the scale falls from healthy 1 through scratched 0.9 to
    /// almostDead 0.1 and dead 0.
    /// </summary>
    public float dead = 0;
    public float healthy = 1;
    public float scratched = 0.9f;
    public float lightlyWounded = 0.8f;
    public float moderatelyWounded = 0.6f;
    public float seriouslyWounded = 0.4f;
    public float criticallyWounded = 0.2f;
    public float almostDead = 0.1f;
}

[Serializable]
public class SpeedDefinitions {
    public float verySlow = 0.5f;
    public float slow = 1;
    public float normal = 3;
    public float fast = 5;
    public float veryFast = 7;
}
