/*
 * Empty component type, marked to run in edit mode too.
 */
using UnityEngine;

[ExecuteInEditMode]
public class OTPB : MonoBehaviour 
{
}
