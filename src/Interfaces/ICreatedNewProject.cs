/*
 * Callback for a newly created project and its tab; parentSolution defaults to null.
 */
namespace TelleBex.Interfaces;

internal interface ICreatedNewProject
{
    void CreatedNewProject(Models.DotnetProject project, IProjectTabItem tab,
        Models.DotnetProject parentSolution = null);
}
