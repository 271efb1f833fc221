/*
 * Error reply body, serialized with the keys error_code and error_message.
 */
namespace GalneVel.Errors;

using System.Text.Json.Serialization;

public class BaseErrorMessage
{
    [JsonPropertyName("error_code")]
    public string ErrorCode { get; set; }

    [JsonPropertyName("error_message")]
    public string ErrorMessage { get; set; }
}
