/*
 * Concrete video player component; all behaviour comes from VideoPlayerBaseBehaviour.
 */
using UnityEngine;

namespace EasyAR
{
    public class VideoPlayerBehaviour : VideoPlayerBaseBehaviour
    {

    }
}
