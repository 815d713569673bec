/*
 * Interfaces that the SDK manager and its message handler implement.
 */
namespace CommonWorkFlow.SDKManager
{
    public interface ISupervisorCore
    {
    }

    public interface IinteractionEntity
    {
    }
}
