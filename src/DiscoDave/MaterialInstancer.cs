/*
 * Has no behaviour of its own; it only requires a Renderer on the object.
 */
using UnityEngine;

namespace DiscoDave
{
  [RequireComponent(typeof(Renderer))]
  public class MaterialInstancer : MonoBehaviour {
  }
}
