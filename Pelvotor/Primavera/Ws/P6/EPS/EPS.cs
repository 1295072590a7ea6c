// Client proxy namespace of the P6 web services' EPS service: 009's provider imports it and calls
// nothing of it, so it holds no type.
namespace Primavera.Ws.P6.EPS
{
}
