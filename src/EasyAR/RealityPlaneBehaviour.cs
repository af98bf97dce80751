/*
 * Concrete reality plane component; all behaviour comes from RealityPlaneBaseBehaviour.
 */
using UnityEngine;

namespace EasyAR
{
    public class RealityPlaneBehaviour : RealityPlaneBaseBehaviour
    {

    }
}
