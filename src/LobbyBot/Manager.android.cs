/*
 * Holds CreateNewInstance, an async method whose call completes without doing any work.
 */
namespace GalneVel.LobbyBot;

using System.Threading.Tasks;

internal static class Manager
{
    public static async Task CreateNewInstance()
    {

    }
}
