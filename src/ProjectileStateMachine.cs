using UnityEngine;
using UnityEngine.Events;

/// <summary>Projectile state machine.</summary>
public class ProjectileStateMachine : MonoBehaviour
{

}
