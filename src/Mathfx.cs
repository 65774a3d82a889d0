using UnityEngine;

public static class Mathfx{

// Unclamped, so t outside 0..1 carries on past from and to.
public static float Lerp(float from, float to, float t){
return from + (to - from) * t;
}

/// <summary>
/// One step of a damped spring pulling current toward target; a zero deltaTime moves nothing.
/// Solved implicitly, so it stays stable at any step size.
/// </summary>
public static Vector2 VectorSpring(Vector2 current, ref Vector2 velocity, Vector2 target, float dampingRatio, float angularFrequency, float deltaTime){
float f = 1.0f + 2.0f * deltaTime * dampingRatio * angularFrequency;
float stiffness = angularFrequency * angularFrequency;
float det = f + deltaTime * deltaTime * stiffness;
Vector2 next = (current * f + velocity * deltaTime + target * (deltaTime * deltaTime * stiffness)) / det;
velocity = (velocity + (target - current) * (deltaTime * stiffness)) / det;
return next;
}
}
