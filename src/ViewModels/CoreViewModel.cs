/*
 * Holds the thirteen editable settings that WestonConfigService.GetCore reads from parsed ini data
 * and SetCore writes back. Field initialisers give the values seen before any load. LoadFromConfig
 * replaces every one of them from an IniData, and ApplyToConfig passes all current values to
 * SetCore in one call. The static option lists sit beside the properties, but no setter checks a
 * value against them. Call LoadFromConfig first if the existing file contents should be the
 * starting point for edits.
 */
using System.Collections.Generic;
using IniParser.Model;
using HtpcSettings.Services;

namespace HtpcSettings.ViewModels
{
    public class CoreViewModel : ViewModelBase, IWestonSectionViewModel
    {
        /// <summary>
        /// These defaults hold until LoadFromConfig runs. IdleTime and RepaintWindow are plain ints
        /// with no range check, so zero or negative values pass straight through to SetCore.
        /// </summary>
        private string _shell = "desktop";
        private string _backend = "drm";
        private int _idleTime = 300;
        private int _repaintWindow = 7;
        private bool _xwayland = true;
        private bool _requireInput = false;
        private string _requireOutputs = "any";
        private string _renderer = "auto";
        private bool _colorManagement = false;
        private string _placeholderColor = "0x660000";
        /// <summary>
        /// Remoting and Modules start as empty strings, not null.
        /// </summary>
        private string _remoting = "";
        private string _modules = "";
        private bool _waitForDebugger = false;

        /// <summary>
        /// Read-only option sets shared by all instances. A loaded value outside a list is still
        /// stored unchanged; for example, Shell set to "custom" is kept as is.
        /// </summary>
        public static IReadOnlyList<string> Shells { get; } = new[] { "desktop", "kiosk", "ivi", "lua" };
        public static IReadOnlyList<string> Backends { get; } = new[] { "drm", "headless", "rdp", "pipewire", "vnc", "wayland", "x11" };
        public static IReadOnlyList<string> RequireOutputsList { get; } = new[] { "all-found", "any", "none" };
        public static IReadOnlyList<string> Renderers { get; } = new[] { "auto", "gl", "pixman", "noop" };

        /// <summary>
        /// Each property stores its value through the base class SetField, passing the backing
        /// field by reference.
        /// </summary>
        public string Shell 
        { 
            get => _shell; 
            set => SetField(ref _shell, value); 
        }
        
        public string Backend 
        { 
            get => _backend; 
            set => SetField(ref _backend, value); 
        }
        
        public int IdleTime 
        { 
            get => _idleTime; 
            set => SetField(ref _idleTime, value); 
        }
        
        public int RepaintWindow 
        { 
            get => _repaintWindow; 
            set => SetField(ref _repaintWindow, value); 
        }
        
        public bool XWayland 
        { 
            get => _xwayland; 
            set => SetField(ref _xwayland, value); 
        }
        
        public bool RequireInput 
        { 
            get => _requireInput; 
            set => SetField(ref _requireInput, value); 
        }
        
        public string RequireOutputs 
        { 
            get => _requireOutputs; 
            set => SetField(ref _requireOutputs, value); 
        }
        
        public string Renderer 
        { 
            get => _renderer; 
            set => SetField(ref _renderer, value); 
        }
        
        public bool ColorManagement 
        { 
            get => _colorManagement; 
            set => SetField(ref _colorManagement, value); 
        }
        
        public string PlaceholderColor 
        { 
            get => _placeholderColor; 
            set => SetField(ref _placeholderColor, value); 
        }
        
        public string Remoting 
        { 
            get => _remoting; 
            set => SetField(ref _remoting, value); 
        }
        
        public string Modules 
        { 
            get => _modules; 
            set => SetField(ref _modules, value); 
        }
        
        public bool WaitForDebugger 
        { 
            get => _waitForDebugger; 
            set => SetField(ref _waitForDebugger, value); 
        }

        /// <summary>
        /// Deconstructs the 13-item tuple from GetCore by position, so these names must follow the
        /// tuple's order. Swapping two entries of the same type, such as remoting and modules,
        /// would compile but cross the values.
        /// </summary>
        public void LoadFromConfig(IniData data)
        {
            var (shell, backend, idleTime, repaintWindow, xwayland, requireInput, requireOutputs,
                renderer, colorManagement, placeholderColor, remoting, modules, waitForDebugger) = 
                WestonConfigService.GetCore(data);
            
            // Assigns through the properties rather than the fields, so each change goes through
            // SetField.
            Shell = shell;
            Backend = backend;
            IdleTime = idleTime;
            RepaintWindow = repaintWindow;
            XWayland = xwayland;
            RequireInput = requireInput;
            RequireOutputs = requireOutputs;
            Renderer = renderer;
            ColorManagement = colorManagement;
            PlaceholderColor = placeholderColor;
            Remoting = remoting;
            Modules = modules;
            WaitForDebugger = waitForDebugger;
        }

        /// <summary>
        /// Hands all current values to SetCore in the positional order its parameters take.
        /// Same-typed neighbours, such as Remoting and Modules, would not be caught by the compiler
        /// if swapped.
        /// </summary>
        public void ApplyToConfig(IniData data)
        {
            WestonConfigService.SetCore(data, Shell, Backend, IdleTime, RepaintWindow, XWayland, RequireInput,
                RequireOutputs, Renderer, ColorManagement, PlaceholderColor, Remoting, Modules, WaitForDebugger);
        }
    }
}
