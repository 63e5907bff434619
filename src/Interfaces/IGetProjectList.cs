/*
 * Contract that returns a list of DotnetProject models on request.
 */
using System.Collections.Generic;

namespace TelleBex.Interfaces;

internal interface IGetProjectList
{
    List<Models.DotnetProject> GetProjectList();
}
