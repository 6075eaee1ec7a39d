/*
 * An empty marker component; the step triggers count entries only from colliders on objects that
 * carry it.
 */
using UnityEngine;

public class TutorialTriggerer : MonoBehaviour
{
	
}
