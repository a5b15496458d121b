/*
 * A button-backed map dot that stores a level index and looks it up in a level database supplied
 * by a subclass. Completion and unlock state are read from that level. Setting LevelId refreshes
 * the UI through the abstract UpdateUI, passing true in play mode and false in the editor.
 */
using Fibers;
using Instantiator;
using UnityEngine;

[RequireComponent(typeof(UIButton))]
public abstract class MapDot : MapDotBase
{
    //==========================================================================================
    #region Private State

    private int dotIndex;

    #endregion


    //==========================================================================================
    #region Abstract Methods

    protected abstract ILevelDatabase LevelContext { get; }

    /// <summary>
    /// Initialize and the parameterless UpdateUI always pass true, and only the LevelId setter
    /// passes false, when not in play mode.
    /// </summary>
    protected abstract void UpdateUI(bool isGameRunning);

    #endregion


    //==========================================================================================
    #region Serialized Properties

    [SerializeProperty]
    override public int LevelId
    {
        get { return dotIndex; }
        set
        {
            dotIndex = value;
            // Outside play mode the parameterless overload is skipped and false is passed
            // directly.
            if (Application.isPlaying)
            {
                UpdateUI();
            }
            else
            {
                UpdateUI(false);
            }
        }
    }

    #endregion


    //==========================================================================================
    #region Public Properties

    /// <summary>
    /// A reference to this level instance.
    /// </summary>
    public LevelProxy Level { get { return LevelContext != null ? LevelContext.GetLevel(dotIndex) : LevelProxy.Invalid; } }

    #endregion


    //==========================================================================================
    #region MapDotBase Implementation

    public override void Initialize()
    {
        UpdateUI(true);
    }

    public override bool IsCompleted { get { return Level.IsCompleted; } }

    public override bool IsUnlocked { get { return Level.IsUnlocked; } }

    public override void UpdateUI() { UpdateUI(true); }

    #endregion
}
