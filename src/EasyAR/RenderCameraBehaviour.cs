/*
 * Concrete render camera component; all behaviour comes from RenderCameraBaseBehaviour.
 */
using UnityEngine;

namespace EasyAR
{
	public class RenderCameraBehaviour : RenderCameraBaseBehaviour
	{
	}
}
