/*
 * Concrete camera device component; all behaviour comes from CameraDeviceBaseBehaviour.
 */
using UnityEngine;

namespace EasyAR
{
	public class CameraDeviceBehaviour : CameraDeviceBaseBehaviour
	{
	}
}
