/*
 * View-model status states, adding Idle and Processing to the three ResultType outcomes.
 */
namespace ElineApp.viewmodels
{
    enum StatusType
    {
        Idle,
        Success,
        Fail,
        Cancel,
        Processing
    }
}
