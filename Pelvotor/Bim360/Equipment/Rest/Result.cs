/*
 * Holds either a success value or an error, with isOk telling which constructor built it; the
 * other property keeps its type's default.
 */
namespace Autodesk.Pelvotor.Bim360.Equipment.Rest
{
    public class Result<T, E>
    {
        public Result(T data)
        {
            Ok = data;
            isOk = true;
        }
        
        public Result(E data)
        {
            Error = data;
            isOk = false;
        }
        
        public T Ok { get; private set; }
        public E Error { get; private set; }
        public bool isOk { get; private set; }
    }
}
