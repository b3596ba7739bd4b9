// Stand-in for Unity Pro's image effect AntialiasingAsPostEffect: the game only turns it on and off.
using UnityEngine;

public class AntialiasingAsPostEffect : MonoBehaviour
{
}
