/*
 * Drives a side shadow that appears beside a player and slides into them. Init and each enable
 * place it at +20 on x from the player, or -20 when isLeftSide is set. After 96 beats it lerps the
 * x offset to zero over 32 beats while tracking the player's position, asks the star resource to
 * create a combine effect at the spine, and then deactivates its whole hierarchy.
 */
using System.Collections;
using UnityEngine;
using App;
using App.Avatars;

internal class MBPlayerSideShadow : MonoBehaviour
{
    private void Start()
    {
        _transform = transform;
    }

    private void OnEnable()
    {
        _InitMaxDeltaX();
        StartCoroutine(_lpfnWaitForHide());
    }

    private IEnumerator _lpfnWaitForHide()
    {
        var musicInst = GameClock.GetInstance();
        float stayTime = musicInst.BeatsToSeconds(96);
        yield return new WaitForSeconds(stayTime);

        // If the player or its transform is gone, the slide and effect are skipped but the object
        // is still deactivated.
        if (_player != null && null != _player.GetTransform())
        {
            float combineTime = musicInst.BeatsToSeconds(32);
            float inversedCombineTime = 1.0f / combineTime;
            var playerTransform = _player.GetTransform();
            float time = 0f;
            while (time <= combineTime)
            {
                time += Time.deltaTime;
                Vector3 playerPosition = playerTransform.position;
                // The factor is elapsed time divided by combineTime; e.g. with combineTime 2 s and
                // 1 s elapsed, xDelta is 10 for a right-side shadow.
                float xDelta = Mathf.Lerp(_maxDeltaX, 0f, time * inversedCombineTime);
                _transform.position = new Vector3(playerPosition.x + xDelta, playerPosition.y, playerPosition.z);
                yield return null;
            }

            var resources = MBStarResource.Instance;
            var bipSpine = _player.GetBipSpine();
            if (null != resources && null != bipSpine)
            {
                resources.CreateSideShadowCombine(bipSpine.position);
            }
        }

        ExtendedGameObject.SetActiveDeeply(gameObject, false);
    }

    public void Init(Player player, bool isLeftSide)
    {
        _player = player;
        _isLeftSide = isLeftSide;
        _InitMaxDeltaX();
    }

    private void _InitMaxDeltaX()
    {
        _maxDeltaX = 20.0f;
        if (_isLeftSide)
        {
            _maxDeltaX = -_maxDeltaX;
        }
        if (_player != null && null != _player.GetTransform())
        {
            var playerPosition = _player.GetTransform().position;
            transform.position = new Vector3(playerPosition.x + _maxDeltaX, playerPosition.y, playerPosition.z);
        }
    }

    private Transform _transform;

    private Player _player;

    private bool _isLeftSide;

    private float _maxDeltaX;
}
