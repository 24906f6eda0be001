/*
 * Downloads an asset bundle from a URL, uses its main asset as this object's GUI texture, then
 * unloads the bundle. Re-enabling restarts the download when a URL is set but no texture is
 * present. ThingUpon, if assigned, is deactivated for one frame and reactivated after loading.
 */
using System.Collections;
using UnityEngine;

internal class MBPlayerTitleTexture : MonoBehaviour
{
    private void OnEnable()
    {
        if (_textureURL != null && gameObject.guiTexture.texture == null)
        {
            StartCoroutine(_CoSetIconTexture());
        }
    }

    public void SetIconTexutre(string textureURL)
    {
        _textureURL = textureURL;
        StartCoroutine(_CoSetIconTexture());
    }

    private IEnumerator _CoSetIconTexture()
    {
        WebItem webItem = Game.TryDownloadAssetBundle(_textureURL);
        yield return webItem.WaitForDownload();
        if (webItem.assetBundle != null)
        {
            gameObject.guiTexture.texture = (webItem.assetBundle.mainAsset as Texture);
            webItem.assetBundle.Unload(false);
        }

        if (ThingUpon != null)
        {
            ThingUpon.SetActive(false);
            yield return null;
            ThingUpon.SetActive(true);
        }
    }

    public void Destroy()
    {
        DestroyImmediate(gameObject.guiTexture.texture);
    }

    public GameObject ThingUpon;
    private string _textureURL;
}
