/*
 * Names four component kinds, with values 0 to 3 in declaration order.
 */
namespace TELRIVIA.MLPreviewComponent
{
    public enum EnumComponentType
    {
        MLWatch,
        MLComponent,
        MLPreviewComponent,
        MLWebComponent,
    }
}
