/*
 * Has no behaviour: a fail panel is just an object bearing it.
 */
using UnityEngine;

public class FailPanel : MonoBehaviour
{
}
