using Chat;
using Data;
using UnityEngine;

/// <summary>
/// The slot machine lottery: three reels that spin while the draw is asked for and stop on the
/// faces the draw gives, the count of lottery items left, the award words and the two options
/// (play on by itself, use every item at once).
/// </summary>
public class UITigerLotteryDlg : MBDlgBase
{
    private const int ReelCount = 3;

    /// <summary>
    /// Seconds a spinning reel shows each face.
    /// </summary>
    private const float SpinStep = 0.1f;

    private UISprite[] _reels = new UISprite[ReelCount];
    private UILabel _labelNumber;
    private UILabel _labelAward;
    private UICheckbox _checkAutoPlay;
    private UICheckbox _checkUseAll;
    private string[] _icons = new string[0];
    private int[] _faces = new int[ReelCount];
    private bool _rolling;
    private float _nextStep;
    private TigerLotteryController _controller;

    protected override void OnPostInit()
    {
        for (int i = 0; i < ReelCount; i++)
        {
            _reels[i] = GetDlgItem<UISprite>("Sprite_reel" + i);
        }
        _labelNumber = GetDlgItem<UILabel>("Label_number");
        _labelAward = GetDlgItem<UILabel>("Label_award");
        _checkAutoPlay = GetDlgItem<UICheckbox>("Checkbox_autoplay");
        _checkUseAll = GetDlgItem<UICheckbox>("Checkbox_useall");
        _controller = UIControllerProvider.GetLotteryTigerController();
        GetEventHandler("Button_start").onClick = delegate(GameObject go)
        {
            if (!_rolling)
            {
                _controller.GetSelectedPosition();
            }
        };
        GetEventHandler("Button_close").onClick = delegate(GameObject go) { Show(false); };
        // The box turns itself on or off on the click; the option follows it.
        GetEventHandler("Checkbox_autoplay").onClick = delegate(GameObject go)
        {
            _controller.SetFirstCheck(_checkAutoPlay.isChecked);
        };
        GetEventHandler("Checkbox_useall").onClick = delegate(GameObject go)
        {
            _controller.SetSecondCheck(_checkUseAll.isChecked);
        };
        _controller.SetLotteryDialog(this);
    }

    void OnDestroy()
    {
        if (_controller != null)
        {
            _controller.SetLotteryDialog(null);
        }
    }

    void Update()
    {
        if (!_rolling || _icons.Length == 0 || Time.time < _nextStep)
        {
            return;
        }
        _nextStep = Time.time + SpinStep;
        for (int i = 0; i < ReelCount; i++)
        {
            _faces[i] = (_faces[i] + 1) % _icons.Length;
        }
        _ShowFaces();
    }

    /// <summary>
    /// The faces of the lottery's reels, by sprite name.
    /// </summary>
    public void SetIcon(string[] icons)
    {
        _icons = icons;
        for (int i = 0; i < ReelCount; i++)
        {
            _faces[i] = icons.Length == 0 ? 0 : i % icons.Length;
        }
        _ShowFaces();
    }

    public void RefreshLotteryNumber(int number)
    {
        _labelNumber.text = number.ToString();
    }

    public void SetAwardDescribe(string text)
    {
        _labelAward.text = text;
    }

    public void SetCheck(bool useAll, bool autoPlay)
    {
        _checkUseAll.isChecked = useAll;
        _checkAutoPlay.isChecked = autoPlay;
    }

    /// <summary>
    /// Sets the reels spinning and asks for the draw.
    /// </summary>
    public void StartRoll()
    {
        _rolling = true;
        _nextStep = Time.time;
        _controller.IsOutOfStock();
    }

    /// <summary>
    /// Stops the reels on the faces drawn.
    /// </summary>
    public void EndRoll(int[] faces)
    {
        _rolling = false;
        for (int i = 0; i < ReelCount; i++)
        {
            _faces[i] = faces[i];
        }
        _ShowFaces();
    }

    private void _ShowFaces()
    {
        if (_icons.Length == 0)
        {
            return;
        }
        for (int i = 0; i < ReelCount; i++)
        {
            _reels[i].spriteName = _icons[_faces[i]];
        }
    }
}
