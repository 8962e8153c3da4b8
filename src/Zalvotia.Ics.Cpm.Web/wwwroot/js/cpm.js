// Shared by the component pages: the order and type dropdowns of a component filter, and the component list
// of the pickers.
const cpm = {
    async fillOrderAndType(form, orderId) {
        await abp.fill(form.querySelector('[name$=OrderId]'), '/api/app/cpm-order', 'code', 'id');
        await abp.fill(form.querySelector('[name$=NewComponentType]'), '/api/app/cpm-new-component-type', 'text', 'text');
        if (orderId) form.querySelector('[name$=OrderId]').value = orderId;
    },
    // A pick opens backFormUrl for the component in the modal manager, and goes to backUrl once it is saved.
    async selectComponent(form, table, backUrl, backFormUrl, notPouring, pickText) {
        await cpm.fillOrderAndType(form);
        abp.table(table, '/api/app/cpm-component', form, notPouring ? { notPouringOrderState: true } : {},
            item => abp.button(pickText, () => abp.modal('/' + backFormUrl + '?SelectedComponentId=' + item.id, () => location.href = backUrl)));
    }
};
