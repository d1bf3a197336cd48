/*
 * Layer definition exposing only whether it follows the project's own definition.
 */
namespace ALIpcClient_2026.DB
{
    public interface ILayerDefinition
    {
        bool UsesProjectDefinition { get; }
    }
}
