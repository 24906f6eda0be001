using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using App.Avatars;
using Inventory;

/// <summary>
/// The star dance's art: the notes, their effects, the judgement labels, the hearts and bubbles, and the
/// hit sounds. The object carries its art as inactive templates, its direct children, named as the
/// Create methods say; a missing template makes its Create method return null. Clones are pooled: an
/// object put back with DestroyByPool is reused by the next Create of its template.
/// </summary>
public class MBStarResource : MonoBehaviour
{
    /// <summary>
    /// The note's look, chosen by NoteJudge.NoteVisual.ChooseVariant. In key mode: a tap (a), a linked
    /// tap (b), a star (c), a linked star (d), a long note (e), a linked long note (f); in touch mode:
    /// a note (g) and a linked note (h).
    /// </summary>
    public enum StarVariant
    {
        a,
        b,
        c,
        d,
        e,
        f,
        g,
        h
    }

    /// <summary>
    /// The sound of a bubble's judgement; numbered as JudgeType.
    /// </summary>
    public enum HitClipBubbleType
    {
        Perfect,
        Cool,
        Bad,
        Miss
    }

    public static MBStarResource Instance { get; private set; }

    public AudioClip hitOnceClip;

    public AudioClip hitSlipClip;

    /// <summary>
    /// Indexed by HitClipBubbleType.
    /// </summary>
    public AudioClip[] hitClipBubbles = new AudioClip[4];

    /// <summary>
    /// Seconds a hit, judgement or combine effect stays before it goes back to the pool.
    /// </summary>
    public float gfxLifeTime = 1f;

    /// <summary>
    /// Seconds the fired hearts and bubbles take to reach their target.
    /// </summary>
    public float flyTime = 0.5f;

    private Dictionary<string, GameObject> _templates = new Dictionary<string, GameObject>();

    private Dictionary<string, List<GameObject>> _clones = new Dictionary<string, List<GameObject>>();

    private List<GameObject> _hearts = new List<GameObject>();

    private List<GameObject> _bubbles = new List<GameObject>();

    /// <summary>
    /// The sound object of each long note being held, until the note is judged.
    /// </summary>
    private Dictionary<Mark, GameObject> _longClips = new Dictionary<Mark, GameObject>();

    private void Awake()
    {
        Instance = this;
        foreach (Transform child in transform)
        {
            _templates[child.name] = child.gameObject;
        }
    }

    private void OnDestroy()
    {
        if (Instance == this)
        {
            Instance = null;
        }
    }

    /// <summary>
    /// Template "Star_" + the variant's name, turned toward its key: direction numbers the keys as a
    /// numeric keypad does (1 lower left, 9 upper right); 5 and 0 keep it upright.
    /// </summary>
    public GameObject CreateShowObject(StarVariant type, int direction, Vector3 position)
    {
        GameObject go = _Spawn("Star_" + type, position);
        if (go != null && direction >= 1 && direction <= 9 && direction != 5)
        {
            float x = (direction - 1) % 3 - 1;
            float y = (direction - 1) / 3 - 1;
            go.transform.rotation = Quaternion.Euler(0f, 0f, Mathf.Atan2(y, x) * Mathf.Rad2Deg);
        }
        return go;
    }

    /// <summary>
    /// Template "LifeTimeAeration", with "Long" for a long note and "Linked" for a note linked to
    /// another.
    /// </summary>
    public GameObject CreateLifeTimeAeration(bool isLong, bool isLinked)
    {
        return _Spawn("LifeTimeAeration" + (isLong ? "Long" : "") + (isLinked ? "Linked" : ""), Vector3.zero);
    }

    /// <summary>
    /// Template "ApertureAeration", with "Linked" for a note linked to another.
    /// </summary>
    public GameObject CreateApertureAeration(bool isLinked)
    {
        return _Spawn("ApertureAeration" + (isLinked ? "Linked" : ""), Vector3.zero);
    }

    /// <summary>
    /// Template "NoteConnection": the line between two linked notes; its user puts it back.
    /// </summary>
    public GameObject CreateNoteConnetion()
    {
        return _Spawn("NoteConnection", Vector3.zero);
    }

    /// <summary>
    /// Template "HitGfx" where the note was hit. In bubble mode the hit makes a "Bubble" instead, kept
    /// until the bubble round is fired or cleared.
    /// </summary>
    public void CreateHitGfx(Mark mark, NoteJudge.NoteVisual visual)
    {
        Vector3 position = visual.GetRootObject().transform.position;
        if (GameOptions.GetInstance().GetIsBubbleMode())
        {
            GameObject bubble = _Spawn("Bubble", position);
            if (bubble != null)
            {
                _bubbles.Add(bubble);
            }
            return;
        }
        _SpawnForAWhile("HitGfx", position);
    }

    /// <summary>
    /// Template "HitLongGfx" where the long note was released.
    /// </summary>
    public void CreateHitLongGfx(Mark mark, NoteJudge.NoteVisual visual)
    {
        _SpawnForAWhile("HitLongGfx", visual.GetRootObject().transform.position);
    }

    /// <summary>
    /// Template "HitSlipGfxUp" or "HitSlipGfxDown" where the slide was hit.
    /// </summary>
    public void CreateHitSlipGfx(Mark mark, NoteJudge.NoteVisual visual, bool isUp)
    {
        _SpawnForAWhile(isUp ? "HitSlipGfxUp" : "HitSlipGfxDown", visual.GetRootObject().transform.position);
    }

    /// <summary>
    /// Template "Judge_" + the judgement's name at the note. A judgement ends the mark's hold sound.
    /// </summary>
    public void CreateJudgeGfx(JudgeType type, Mark mark, NoteJudge.NoteVisual visual, GameObject root)
    {
        GameObject clip;
        if (_longClips.TryGetValue(mark, out clip))
        {
            _longClips.Remove(mark);
            clip.DestroyByPool();
        }
        if (root != null)
        {
            _SpawnForAWhile("Judge_" + type, root.transform.position);
        }
    }

    public void PlayHitOnceClip(Mark mark)
    {
        NGUITools.PlaySound(hitOnceClip);
    }

    public void PlayHitSlipClip(Mark mark)
    {
        NGUITools.PlaySound(hitSlipClip);
    }

    /// <summary>
    /// Template "HitLongClip", carrying the hold sound (MBMarkStarHitLong), which fades over the rest
    /// of the long note; it stops when the note is judged.
    /// </summary>
    public void PlayHitLongClip(Mark mark)
    {
        GameObject clip = _Spawn("HitLongClip", Vector3.zero);
        if (clip == null)
        {
            return;
        }
        GameObject old;
        if (_longClips.TryGetValue(mark, out old))
        {
            old.DestroyByPool();
        }
        _longClips[mark] = clip;
        clip.GetComponent<MBMarkStarHitLong>().FadeOutAudio(mark);
    }

    public void PlayHitClipBubble(HitClipBubbleType type)
    {
        NGUITools.PlaySound(hitClipBubbles[(int)type]);
    }

    /// <summary>
    /// The bubbles of the round fly into the player.
    /// </summary>
    internal void FireAllBubbles(LocalPlayer player)
    {
        StartCoroutine(_Fly(new List<GameObject>(_bubbles), null, player.GetTransform()));
        _bubbles.Clear();
    }

    /// <summary>
    /// The round timed out: its bubbles go.
    /// </summary>
    public void ClearAllBubbles()
    {
        foreach (GameObject bubble in _bubbles)
        {
            bubble.DestroyByPool();
        }
        _bubbles.Clear();
    }

    /// <summary>
    /// Template "FloatingHeart", kept until the hearts are fired.
    /// </summary>
    public void CreateOneFloatingHeart(Vector3 position)
    {
        GameObject heart = _Spawn("FloatingHeart", position);
        if (heart != null)
        {
            _hearts.Add(heart);
        }
    }

    /// <summary>
    /// The hearts float around source; they fly from it, keeping their places around it, into target.
    /// Without a target they go at once.
    /// </summary>
    public void FireAllHearts(Transform source, Transform target)
    {
        if (target == null)
        {
            foreach (GameObject heart in _hearts)
            {
                heart.DestroyByPool();
            }
        }
        else
        {
            StartCoroutine(_Fly(new List<GameObject>(_hearts), source, target));
        }
        _hearts.Clear();
    }

    /// <summary>
    /// Template "SideShadowCombine" where the side shadow joined its player.
    /// </summary>
    public void CreateSideShadowCombine(Vector3 position)
    {
        _SpawnForAWhile("SideShadowCombine", position);
    }

    /// <summary>
    /// Moves the objects into target over flyTime, then puts them back. With a source, each starts from
    /// its offset to the source as the source moves; without, from where it is.
    /// </summary>
    private IEnumerator _Fly(List<GameObject> objects, Transform source, Transform target)
    {
        Vector3[] starts = new Vector3[objects.Count];
        for (int i = 0; i < objects.Count; i++)
        {
            starts[i] = objects[i].transform.position;
            if (source != null)
            {
                starts[i] -= source.position;
            }
        }
        float time = 0f;
        while (time < flyTime && target != null)
        {
            time += Time.deltaTime;
            float t = time / flyTime;
            for (int i = 0; i < objects.Count; i++)
            {
                Vector3 start = source != null ? source.position + starts[i] : starts[i];
                objects[i].transform.position = Vector3.Lerp(start, target.position, t);
            }
            yield return null;
        }
        foreach (GameObject go in objects)
        {
            go.DestroyByPool();
        }
    }

    private void _SpawnForAWhile(string name, Vector3 position)
    {
        GameObject go = _Spawn(name, position);
        if (go != null)
        {
            StartCoroutine(_PutBackAfter(go, gfxLifeTime));
        }
    }

    private IEnumerator _PutBackAfter(GameObject go, float seconds)
    {
        yield return new WaitForSeconds(seconds);
        go.DestroyByPool();
    }

    /// <summary>
    /// A clone of the named template, active at position: one put back to the pool when there is one,
    /// else a new one.
    /// </summary>
    private GameObject _Spawn(string name, Vector3 position)
    {
        GameObject template;
        if (!_templates.TryGetValue(name, out template))
        {
            return null;
        }
        List<GameObject> clones;
        if (!_clones.TryGetValue(name, out clones))
        {
            clones = new List<GameObject>();
            _clones[name] = clones;
        }
        clones.RemoveAll(clone => clone == null);
        GameObject go = clones.Find(clone => !clone.activeSelf);
        if (go == null)
        {
            go = (GameObject)Instantiate(template);
            clones.Add(go);
        }
        go.transform.parent = null;
        go.transform.position = position;
        go.transform.rotation = Quaternion.identity;
        go.SetActive(true);
        return go;
    }
}
