/*
 * Mirrors the libinput section of the INI data as fifteen bindable properties. LoadFromConfig
 * copies each value from WestonConfigService.GetLibinput, and ApplyToConfig hands all of them back
 * to SetLibinput on the data it is given. AccelProfiles and ScrollMethods supply fixed choice
 * lists for the two string settings that take one of a known set of values.
 */
using System.Collections.Generic;
using IniParser.Model;
using HtpcSettings.Services;

namespace HtpcSettings.ViewModels;

public class LibinputViewModel : ViewModelBase, IWestonSectionViewModel
{
    private bool _enableTap;
    private bool _naturalScroll;
    private bool _leftHanded;
    private bool _tapAndDrag;
    private bool _tapAndDragLock;
    private bool _middleButtonEmulation;
    /// <summary>
    /// Rotation is stored as given; no range or step check is made here before it reaches
    /// SetLibinput.
    /// </summary>
    private int _rotation;
    /// <summary>
    /// These two defaults are the first entries of AccelProfiles and ScrollMethods below.
    /// </summary>
    private string _accelProfile = "adaptive";
    private string _scrollMethod = "two-finger";
    private bool _disableWhileTyping = true;
    /// <summary>
    /// Kept as a string, not a number, so its text passes to SetLibinput as entered, with no
    /// parsing or range check in this class.
    /// </summary>
    private string _accelSpeed = "0";
    private string _scrollButton = "BTN_MIDDLE";
    private bool _disableInput;
    private bool _touchscreenCalibrator;
    private string _calibrationHelper = "";

    public bool EnableTap
    {
        get => _enableTap;
        set => SetField(ref _enableTap, value);
    }

    public bool NaturalScroll
    {
        get => _naturalScroll;
        set => SetField(ref _naturalScroll, value);
    }

    public bool LeftHanded
    {
        get => _leftHanded;
        set => SetField(ref _leftHanded, value);
    }

    public string AccelProfile
    {
        get => _accelProfile;
        set => SetField(ref _accelProfile, value);
    }

    public string ScrollMethod
    {
        get => _scrollMethod;
        set => SetField(ref _scrollMethod, value);
    }

    public bool TapAndDrag
    {
        get => _tapAndDrag;
        set => SetField(ref _tapAndDrag, value);
    }

    public bool TapAndDragLock
    {
        get => _tapAndDragLock;
        set => SetField(ref _tapAndDragLock, value);
    }

    public bool DisableWhileTyping
    {
        get => _disableWhileTyping;
        set => SetField(ref _disableWhileTyping, value);
    }

    public bool MiddleButtonEmulation
    {
        get => _middleButtonEmulation;
        set => SetField(ref _middleButtonEmulation, value);
    }

    public int Rotation
    {
        get => _rotation;
        set => SetField(ref _rotation, value);
    }

    public string AccelSpeed
    {
        get => _accelSpeed;
        set => SetField(ref _accelSpeed, value);
    }

    public string ScrollButton
    {
        get => _scrollButton;
        set => SetField(ref _scrollButton, value);
    }

    public bool DisableInput
    {
        get => _disableInput;
        set => SetField(ref _disableInput, value);
    }

    public bool TouchscreenCalibrator
    {
        get => _touchscreenCalibrator;
        set => SetField(ref _touchscreenCalibrator, value);
    }

    public string CalibrationHelper
    {
        get => _calibrationHelper;
        set => SetField(ref _calibrationHelper, value);
    }

    /// <summary>
    /// Properties load in a different order than they are passed in ApplyToConfig; each is assigned
    /// by name here, so the order does not matter.
    /// </summary>
    public void LoadFromConfig(IniData data)
    {
        var l = WestonConfigService.GetLibinput(data);
        EnableTap = l.EnableTap;
        NaturalScroll = l.NaturalScroll;
        LeftHanded = l.LeftHanded;
        AccelProfile = l.AccelProfile;
        ScrollMethod = l.ScrollMethod;
        TapAndDrag = l.TapAndDrag;
        TapAndDragLock = l.TapAndDragLock;
        DisableWhileTyping = l.DisableWhileTyping;
        MiddleButtonEmulation = l.MiddleButtonEmulation;
        Rotation = l.Rotation;
        AccelSpeed = l.AccelSpeed;
        ScrollButton = l.ScrollButton;
        DisableInput = l.DisableInput;
        TouchscreenCalibrator = l.TouchscreenCalibrator;
        CalibrationHelper = l.CalibrationHelper;
    }

    public void ApplyToConfig(IniData data)
    {
        // This argument order differs from the property order above and must match SetLibinput's
        // parameters. Most are bool, so swapping a pair such as TapAndDrag and TapAndDragLock
        // would compile and silently exchange the two settings.
        WestonConfigService.SetLibinput(
            data,
            EnableTap,
            TapAndDrag,
            TapAndDragLock,
            DisableWhileTyping,
            MiddleButtonEmulation,
            NaturalScroll,
            LeftHanded,
            Rotation,
            AccelProfile,
            AccelSpeed,
            ScrollMethod,
            ScrollButton,
            DisableInput,
            TouchscreenCalibrator,
            CalibrationHelper);
    }

    /// <summary>
    /// Static, so every instance shares one list. The setters do not check a value against these
    /// lists.
    /// </summary>
    public static IReadOnlyList<string> AccelProfiles { get; } = ["adaptive", "flat"];
    public static IReadOnlyList<string> ScrollMethods { get; } = ["two-finger", "edge", "button", "none"];
}
