// The tree reaches the service delegates and the configuration types both bare and qualified, as
// Unity's assembly-wide usings allowed; these global usings let both forms resolve (the HUD
// panels reach the data bus types bare).
global using TellaDor.Services.Patterns;
global using TellaDor.Configuration;
global using TellaDor.Services;
