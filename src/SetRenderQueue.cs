/*
 * On Awake, sets material i's render queue to m_queues[i], stopping at the shorter array, so by
 * default only the first material is set, to 3000.
 */
using UnityEngine;

[AddComponentMenu("Rendering/SetRenderQueue")]
public class SetRenderQueue : MonoBehaviour
{
	[SerializeField] protected int[] m_queues = new int[]{3000};

	protected void Awake() {
		Material[] materials = renderer.materials;
		for (int i = 0; i < materials.Length && i < m_queues.Length; ++i) {
			materials[i].renderQueue = m_queues[i];
		}
	}
}
