/*
 * Concrete image tracker component; all behaviour comes from ImageTrackerBaseBehaviour.
 */
using UnityEngine;

namespace EasyAR
{
	public class ImageTrackerBehaviour : ImageTrackerBaseBehaviour
	{
	}
}
