/*
 * Parameterless callback that ProfileManager calls after storing a new profile.
 */
namespace IXVEVO.Omen.Features.Services.Profiles.Common.ProfileService
{
    public delegate void ProfileChangedHandler();
}
