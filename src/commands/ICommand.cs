/*
 * Command contract with a readiness check and execution against an IContext that yields an
 * IResult.
 */
using ElineApp.common;

namespace ElineApp.commands
{
    interface ICommand
    {
        bool CanExecute();
        IResult Execute(IContext context);
    }
}
