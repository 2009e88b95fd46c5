/*
 * Marker asset that makes the factory build a no-response receiver.
 */
using UnityEngine;

public class ProjectileStrikeReceiver_NoResponseParameters : ScriptableObject, ProjectileStrikeReceiverParameters {

}
