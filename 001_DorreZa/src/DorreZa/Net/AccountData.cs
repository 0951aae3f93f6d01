/*
 * Holds the reply of the Registed request: status and debug texts, a key and the role id.
 */
using UnityEngine;
namespace DorreZa.Net
{
    public class AccountData
    {
        public string Status { get; set; }
        public string Debug { get; set; }
        public string key { get; set; }
        public int roleId { get; set; }
    }
}
