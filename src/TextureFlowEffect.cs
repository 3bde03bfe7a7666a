/*
 * Scrolls a material's main texture offset every frame in direction (x, y) at speed units per
 * second. Scrolling starts from Init, and the offset resets to zero when the object is destroyed.
 */
using System.Collections;
using UnityEngine;

public class TextureFlowEffect : MonoBehaviour {
    private Material _material;
    private Coroutine flowCoroutine;
    public void Init (Material material, int x, int y, float speed) {
        this._material = material;
        // With no material, no coroutine starts and OnDestroy has nothing to stop.
        if (_material) {
            flowCoroutine = StartCoroutine (FlowEnter (x, y, speed));
        }
    }

    IEnumerator FlowEnter (int x, int y, float speed) {
        while (true) {
            // The offset grows by deltaTime × axis × speed each frame.
            _material.mainTextureOffset = new Vector2 (_material.mainTextureOffset.x + Time.deltaTime * x * speed,
                _material.mainTextureOffset.y + Time.deltaTime * y * speed);
            yield return 0;
        }
    }

    private void OnDestroy () {
        if (flowCoroutine != null) StopCoroutine (flowCoroutine);
        if (_material) {
            _material.mainTextureOffset = Vector2.zero;
        }
    }
}
