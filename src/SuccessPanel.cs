/*
 * Has no behaviour: a success panel is just an object bearing it.
 */
using UnityEngine;

public class SuccessPanel : MonoBehaviour
{
}
