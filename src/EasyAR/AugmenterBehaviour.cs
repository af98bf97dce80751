/*
 * Concrete augmenter component for EasyAR; it adds nothing to AugmenterBaseBehaviour.
 */
using UnityEngine;

namespace EasyAR
{
    public class AugmenterBehaviour : AugmenterBaseBehaviour
    {

    }
}
