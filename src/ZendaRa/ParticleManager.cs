using UnityEngine;

namespace ZendaRa
{
    /// <summary>
    /// Plays effect prefabs from Resources "Prefab/Effect/&lt;id&gt;".
    /// </summary>
    public class ParticleManager : Singleton<ParticleManager>
    {
        /// <summary> Builds the effect at position under parent, facing direction (1 right, -1 left). </summary>
        public void PlayEffect(string id, Vector3 position, Transform parent, int direction)
        {
            GameObject prefab = Resources.Load<GameObject>("Prefab/Effect/" + id);
            if (prefab == null)
            {
                return;
            }
            GameObject effect = Instantiate(prefab);
            effect.transform.SetParent(parent);
            effect.transform.position = position;
            Vector3 scale = effect.transform.localScale;
            scale.x = Mathf.Abs(scale.x) * direction;
            effect.transform.localScale = scale;
        }
    }
}
