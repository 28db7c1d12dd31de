// The tree reaches the service delegates and the configuration types both bare and qualified, as
// Unity's assembly-wide usings allowed; these two global usings let both forms resolve.
global using TellaDor.Services.Patterns;
global using TellaDor.Configuration;
