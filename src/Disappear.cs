/*
 * An animator state behaviour that overrides nothing and adds no behaviour.
 */
using UnityEngine;

public class Disappear : StateMachineBehaviour {
}
