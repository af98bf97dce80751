/*
 * Concrete image target component; all behaviour comes from ImageTargetBaseBehaviour.
 */
using UnityEngine;

namespace EasyAR
{
    public class ImageTargetBehaviour : ImageTargetBaseBehaviour
    {

    }
}
