/*
 * Plays a looping sprite animation on a tk2d sprite, loading the animation from a URL through a
 * shared loader. StartDraw stores the target, URL, id and offset, fetches the loader and
 * placeholder collection, then sets the flags that make the next Update reload. Draw runs every
 * frame and advances the animation in fixed time steps. Until the animation's collection is ready
 * it shows a placeholder; after that it cycles frames and moves the sprite by each frame's
 * offsets.
 */
using AFEngine;
using InterMsg;
using InterSource;
using UnityEngine;

public class DrawFaBao : MonoBehaviour
{
    private bool _isDrawFaBao;
    private bool _loadFaBao;
    private bool _reLoadFaBao;
    /// <summary>
    /// Frame shown next. It starts at 1 and wraps from 5 to 0, so the first pass shows 1..5 and
    /// later passes show 0..5.
    /// </summary>
    private int _FaBaoFrame = 1;
    private int _selectFaBaoID;

    private float _sp_time;
    private float _tick;
    /// <summary>
    /// Seconds per animation step; _tick chases _sp_time in steps of this size.
    /// </summary>
    private float _gap = 0.12f;

    private DisplayAnim _FaBaoAnim;
    private tk2dSpriteCollectionData _tk2dSpriteDefault;

    private NetLoaderAnimation _mLoader;
    private tk2dSprite _targetFaBao;
    private string _url;
    private Vector3 _scale = new Vector3(100, 100, 1);
    private Vector3 _offset;

    void Update()
    {
        Draw();
    }

    private void Draw()
    {
        if (!_loadFaBao || _tk2dSpriteDefault == null) return;

        // Dividing by timeScale makes the animation speed independent of the game's time scale.
        _sp_time += Time.deltaTime / Time.timeScale;

        // Catch-up loop: with _tick at 0 and _sp_time at 0.3, steps run at 0, 0.12 and 0.24, so
        // three frames advance in one Update.
        while (_tick < _sp_time)
        {
            // Runs once per StartDraw. It shows the placeholder sprite, requests the animation,
            // resets the scale, then applies the per-id scale and parent position.
            if (_reLoadFaBao)
            {
                _targetFaBao.SetSprite(_tk2dSpriteDefault, "default");
                _FaBaoAnim = null;

                string tFaBaoPath = _url;

                _reLoadFaBao = false;
                _FaBaoAnim = _mLoader.LoadAnim(tFaBaoPath, false, false);
                _targetFaBao.transform.localScale = _scale;
                ScaleForFaBao();
            }

            if (_FaBaoAnim != null)
            {
                // While this is null the sprite is not changed, but the tick still advances.
                tk2dSpriteCollectionData mFaBaoData = (tk2dSpriteCollectionData)_FaBaoAnim.GetGameObject();
                if (mFaBaoData != null)
                {
                    Global.uiMsgReceive.HideLoadingTip();
                    _targetFaBao.SetSprite(mFaBaoData, _FaBaoFrame.ToString());

                    int mask_x = 0;
                    int mask_y = 0;

                    if (_isDrawFaBao)
                    {
                        int faBaoPX = _FaBaoAnim.mVDD.getPX(_FaBaoFrame);
                        int faBaoPY = _FaBaoAnim.mVDD.getPy(_FaBaoFrame);

                        // Each expression reduces to faBaoPX or faBaoPY; for example, PX 5 gives
                        // 24 - 19 = 5.
                        mask_x = (24 - (24 - faBaoPX));
                        mask_y = (16 - (16 - faBaoPY));
                    }
                    _targetFaBao.transform.localPosition = new Vector3(_offset.x + mask_x, _offset.y + mask_y, _offset.z);

                    _FaBaoFrame++;
                    if (_FaBaoFrame > 5)
                    {
                        _FaBaoFrame = 0;
                    }
                }
                mFaBaoData = null;
            }
            _tick += _gap;
        }
    }

    private void ScaleForFaBao()
    {
        // Ids 6 and unknown ids only set the scale; ids 1 to 5 also move the parent.
        if (!_isDrawFaBao) return;

        switch (_selectFaBaoID)
        {
            case 1:
                _targetFaBao.transform.localScale = new Vector3(140, 140, 1);
                _targetFaBao.transform.parent.transform.localPosition = new Vector3(32, 73, 0);
                break;
            case 3:
                _targetFaBao.transform.localScale = new Vector3(140, 140, 1);
                _targetFaBao.transform.parent.transform.localPosition = new Vector3(33, 49, 0);
                break;
            case 6:
                _targetFaBao.transform.localScale = new Vector3(100, 100, 1);
                break;
            case 2:
                _targetFaBao.transform.localScale = new Vector3(120, 120, 1);
                _targetFaBao.transform.parent.transform.localPosition = new Vector3(32, 49, 0);
                break;
            case 4:
                _targetFaBao.transform.localScale = new Vector3(100, 100, 1);
                _targetFaBao.transform.parent.transform.localPosition = new Vector3(53, 17, 0);
                break;
            case 5:
                _targetFaBao.transform.localScale = new Vector3(95, 95, 1);
                _targetFaBao.transform.parent.transform.localPosition = new Vector3(59, 14, 0);
                break;
            default:
                _targetFaBao.transform.localScale = new Vector3(100, 100, 1);
                break;
        }
    }

    /// <summary>
    /// Needs _mLoader and _targetFaBao set before the next Draw step, as StartDraw does.
    /// </summary>
    public void SetLoadParam()
    {
        _reLoadFaBao = true;
        _loadFaBao = true;
        _isDrawFaBao = true;
    }

    public void AnimateLoadeinit()
    {
        _mLoader = DisplayMap.mAnimLoader;
        _tk2dSpriteDefault = DisplayMap.GameItem;
    }

    /// <summary>
    /// Fields are set before the loader is fetched and the reload flags are raised.
    /// </summary>
    public void StartDraw(string url, tk2dSprite target, int id, Vector3 offset)
    {
        _url = url;
        _targetFaBao = target;
        _selectFaBaoID = id;
        _offset = offset;
        AnimateLoadeinit();
        SetLoadParam();
    }
}
