using System.Collections;
using UnityEngine;

public class TextureFlowEffect : MonoBehaviour {
    private Material _material;
    private Coroutine cor;
    public void Init (Material material, int x, int y, float duration) {
        this._material = material;
        if (_material) {
            cor = StartCoroutine (FlowEnter (x, y, duration));
        }
    }

    IEnumerator FlowEnter (int x, int y, float duration) {
        while (true) {
            // The offset grows by deltaTime × axis × duration each frame, so a larger duration
            // actually scrolls faster.
            _material.mainTextureOffset = new Vector2 (_material.mainTextureOffset.x + Time.deltaTime * x * duration,
                _material.mainTextureOffset.y + Time.deltaTime * y * duration);
            yield return 0;
        }
    }

    private void OnDestroy () {
        // The shared material's offset is reset because changes to a material asset can outlive
        // the object.
        if (cor != null) StopCoroutine (cor);
        if (_material) {
            _material.mainTextureOffset = Vector2.zero;
        }
    }
}
