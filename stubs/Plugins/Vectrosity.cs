// Replacement for Vectrosity: the scripts call nothing in it.
namespace Vectrosity
{
}
