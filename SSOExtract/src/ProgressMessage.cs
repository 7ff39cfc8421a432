/*
 * One progress report from an export run: the step it belongs to (1 to 3 for the status lines, 4
 * for the end of the run) and its text.
 */
namespace SSO_Extract;

public record ProgressMessage(int Step, string Message);
