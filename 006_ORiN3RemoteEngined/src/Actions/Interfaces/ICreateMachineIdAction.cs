/*
 * Contract for producing a machine ID string synchronously, without a cancellation token.
 */
namespace ORiN3.RemoteEngined.Actions.Interfaces;
internal interface ICreateMachineIdAction
{
	string Execute();
}
