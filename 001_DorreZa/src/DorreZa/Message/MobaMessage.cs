namespace DorreZa.Message
{
    /// <summary>
    /// One message: its id (a UIMessageType value) and the object sent with it.
    /// </summary>
    public class MobaMessage
    {
        public int ID { get; private set; }

        public object Param { get; private set; }

        public MobaMessage(int id, object param)
        {
            ID = id;
            Param = param;
        }
    }
}
