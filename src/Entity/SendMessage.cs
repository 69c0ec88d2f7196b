/*
 * Holds a code string and a message string, neither validated.
 */
namespace ZalroDex.Entity
{
    public class SendMessage
    {
        public string code { get; set; }
        public string exmesaage { get; set; }
    }
}
