/*
 * Concrete bar code scanner component; all behaviour comes from BarCodeScannerBaseBehaviour.
 */
using UnityEngine;

namespace EasyAR
{
    public class BarCodeScannerBehaviour : BarCodeScannerBaseBehaviour
    {

    }
}
