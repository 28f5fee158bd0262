/*
 * Empty base class for the data a panel receives when it is shown.
 */
namespace UI;

public class UIData
{
}
